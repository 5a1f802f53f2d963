// Stand-in for the Facebook SDK's Facebook.MiniJSON: only a `using` in ShopFBLogin needs it.
namespace Facebook.MiniJSON
{
    public static class Json { }
}
