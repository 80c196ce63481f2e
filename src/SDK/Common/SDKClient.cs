/*
 * Contract for starting an ads SDK with an app id.
 */
using System;

namespace SDK.Common
{
	internal interface SDKClient
	{
		void startSDK(String app_id);
        void showTest(String str);
    }
}
