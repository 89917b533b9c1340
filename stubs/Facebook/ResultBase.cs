// Stand-in for the Facebook SDK's Facebook.Unity.ResultBase and IGraphResult, in the shape GraphResult.cs uses.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public abstract class ResultBase
    {
        protected ResultBase(string rawResult, string error, bool cancelled)
        {
            RawResult = rawResult;
        }

        public string RawResult { get; protected set; }

        public IDictionary<string, object> ResultDictionary { get; protected set; }
    }

    public interface IGraphResult
    {
        IList<object> ResultList { get; }

        Texture2D Texture { get; }
    }
}
