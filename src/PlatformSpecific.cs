/*
 * Picks the social network by platform: Game Center on iPhone, and Google Play on every other
 * platform, the editor included.
 */
using HeroCraftSDK.API;
using UnityEngine;

public static class PlatformSpecific
{
    /// <summary>
    /// This platform's social network.
    /// </summary>
    public static SocialNetworks SocialNetworkProfiler
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? SocialNetworks.GameCenter : SocialNetworks.GooglePlay; }
    }
}
