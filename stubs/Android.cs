// Stand-in for Unity's Java bridge and the phone's billing activity. The payment answers unpaid;
// only a test's own call may set Paid, and then "Pay" answers as the phone does, by sending
// "AndroidPay" with the item's index to the game's manager object.
using UnityEngine;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>The object that the phone's payment answers.</summary>
        public const string Receiver = "NormalManager";
        public static bool Paid;

        public void Call(string methodName, params object[] args)
        {
            GameObject receiver = GameObject.Find(Receiver);
            if (methodName == "Pay" && Paid && receiver) receiver.SendMessage("AndroidPay", args[0].ToString());
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) where T : new() => new T();
    }
}
