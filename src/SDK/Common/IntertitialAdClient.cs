/*
 * Interstitial ad client contract: register a listener, then load, show, or load and show ads.
 */
using UnityEngine;
using System;
using SDK.Common;

namespace SDK.Common
{
	internal interface IntertitialAdClient
	{
		void setAdListener();
		void loadAds(string param);
		void loadAndShowAds(string param);
		void showAds(string param);
        void showTest(String str);
    }
}
