/*
 * Wraps a web response for the Facebook SDK: the text and error go to ResultBase, and the JSON
 * body is parsed once. A top-level object becomes ResultDictionary, a top-level array becomes
 * ResultList, and an empty body or any other value sets neither. The texture is taken only when
 * the response carries no error.
 */
using System.Collections.Generic;

using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
    internal class GraphResult : ResultBase, IGraphResult
    {
        internal GraphResult(WWW result) : base(result.text, result.error, false)
        {
            this.Init(this.RawResult);
            if (result.error == null)
            {
                this.Texture = result.texture;
            }
        }

        public IList<object> ResultList { get; private set; }

        public Texture2D Texture { get; private set; }

        private void Init(string rawResult)
        {
            if (string.IsNullOrEmpty(rawResult))
            {
                return;
            }

            object responseObject = Json.Deserialize(this.RawResult);

            IDictionary<string, object> dataObject;
            if ((dataObject = responseObject as IDictionary<string, object>) != null)
            {
                this.ResultDictionary = dataObject;
                return;
            }

            IList<object> listObject;
            if ((listObject = responseObject as IList<object>) != null)
            {
                this.ResultList = listObject;
            }
        }
    }
}
