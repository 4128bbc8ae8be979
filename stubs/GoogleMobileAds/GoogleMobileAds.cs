// Stand-in for the Google Mobile Ads Unity plugin: the scripts only name its namespaces, so each
// holds one empty type for the using directives to resolve.
namespace GoogleMobileAds
{
    public static class Plugin { }
}

namespace GoogleMobileAds.Api
{
    public static class Plugin { }
}
