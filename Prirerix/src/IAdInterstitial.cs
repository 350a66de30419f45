/*
 * Declares a contract with separate load and show steps, both parameterless and returning nothing.
 */
namespace Prirerix
{
    public interface IAdInterstitial
    {
        void LoadAd();
        void ShowAd();
    }
}
