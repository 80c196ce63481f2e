/*
 * Callbacks an ad client raises when an ad loads, fails or closes.
 */
namespace SDK.Common
{
	internal interface IAdListener
	{
		void onLoaded(string param);
		
		void onError(string param);
		
		void onDismissed(string param);
    }
}
