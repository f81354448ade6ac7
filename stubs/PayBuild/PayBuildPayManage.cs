// Stand-in for the PayBuild billing package: no payment is made; Pay answers unpaid unless a test sets Result.
using System;
using UnityEngine;

namespace PayBuild
{
    public class PayBuildPayManage
    {
        public static readonly PayBuildPayManage Instance = new PayBuildPayManage();

        /// <summary>The answer to Pay: "Fail" (unpaid) unless a test sets "Success". Engine.Reset restores "Fail".</summary>
        public static string Result = "Fail";

        static PayBuildPayManage() { Engine.OnReset += () => Result = "Fail"; }

        public void Pay(int id, Action<string> callback)
        {
            Debug.Log($"[billing] Pay {id} -> {Result}");
            callback(Result);
        }
    }
}
