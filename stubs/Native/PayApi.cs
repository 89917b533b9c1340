// Stand-in for the native Android billing class obey.quiet.PayApi, reached through AndroidJavaClass.
// Every charge answers "not paid" unless a test's own call sets AnswerPaid.
using UnityEngine;

namespace obey.quiet
{
    public static class PayApi
    {
        static string handleName;

        // Only a test sets this; nothing at start, no setting and no environment variable does.
        public static bool AnswerPaid;

        public static void onCreate(object activity)
        {
        }

        public static void setHandleName(string name)
        {
            handleName = name;
        }

        public static void doCharge(int id)
        {
            doCharge(id, string.Empty);
        }

        // Answers "<status>,<id>,<str>" to the callback object's handleResult on the next frame.
        public static void doCharge(int id, string str)
        {
            if (handleName != null)
                Engine.QueueMessage(handleName, "handleResult", (AnswerPaid ? "1," : "0,") + id + "," + str);
        }

        // Host side: back to unpaid with no callback object, for a fresh start.
        public static void Reset()
        {
            handleName = null;
            AnswerPaid = false;
        }
    }
}
