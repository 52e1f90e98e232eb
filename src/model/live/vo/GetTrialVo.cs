/*
 * Licence result: a channel count shown to the user and an end time compared with now.
 */
using System;

namespace LiveDownloadYoutube.model.live.vo
{
    public class GetTrialVo
    {
        public int devices { get; set; }
        public DateTime trial { get; set; }
    }
}
