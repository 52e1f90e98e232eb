// Stand-in for the maker's licence server, which can't be reached from here.
// It refuses every request: no trial, no licence.
using LiveDownloadYoutube.model.live.vo;

namespace LiveDownloadYoutube.stubs
{
    public static class LicenceServer
    {
        public static GetTrialVo getTrial()
        {
            return null;
        }

        public static GetTrialVo authorize(string secretType, string secret)
        {
            return null;
        }
    }
}
