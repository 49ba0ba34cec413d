// Stand-in for AdColony.Constants (the AdColony SDK's option keys).
namespace AdColony
{
    public static class Constants
    {
        public const string AdOptionsPrePopupKey = "pre_popup";
        public const string AdOptionsPostPopupKey = "post_popup";
    }
}
