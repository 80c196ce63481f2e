// Stand-in for the ad SDK's API (SDK.Api): prints what the real SDK would do.
using System;
using SDK.Common;

namespace SDK.Api
{
    public class SDKControl : SDKClient
    {
        public void startSDK(String app_id)
        {
            Console.WriteLine("SDK started: " + app_id);
        }

        public void showTest(String str)
        {
            Console.WriteLine(str);
        }
    }
}
