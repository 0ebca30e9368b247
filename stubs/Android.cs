// Stand-in for the Android side that the scripts reach through AndroidJavaClass: the game's
// activity with its device, ad network and billing service. Not Android. getGGtype and
// getLanguageType answer from the settings GG_TYPE and LANGUAGE_TYPE (1 and 0 where unset);
// the static calls print what was asked; a video answers on the next frame (AD_VIDEO=fail makes
// it fail); a payment always answers unpaid.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public T Call<T>(string methodName, params object[] args)
        {
            bool gg = methodName == "getGGtype";
            string value = Environment.GetEnvironmentVariable(gg ? "GG_TYPE" : "LANGUAGE_TYPE");
            return (T)(object)int.Parse(value ?? (gg ? "1" : "0"));
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine(("[activity] " + methodName + " " + string.Join(" ", args)).TrimEnd());
            if (methodName == "showVideo")
            {
                string result = Environment.GetEnvironmentVariable("AD_VIDEO") == "fail" ? "onVideoFailed" : "onVideoComplete";
                Engine.NextFrame(() =>
                {
                    foreach (string m in new[] { "onVideoShow", result, "onVideoClose" })
                        GameObject.Find("ADManager")?.SendMessage(m);
                });
            }
            else if (methodName == "pay")
                Engine.NextFrame(() => GameObject.Find("PayManager")?.SendMessage("payFalse", args[0].ToString()));
            else if (methodName == "exitGame")
                Application.Quit();
        }
    }
}
