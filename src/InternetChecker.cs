using System;
using UnityEngine;

/// <summary>
/// Answers whether the device can reach the internet.
/// </summary>
public class InternetChecker
{
    public void Check(Action<bool> onCompleted)
    {
        onCompleted(Application.internetReachability != NetworkReachability.NotReachable);
    }
}
