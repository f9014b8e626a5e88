using System.Collections.Generic;

namespace EPGdata
{
    /// <summary>
    /// The programme guide: every programme of every channel.
    /// </summary>
    public class EpgData
    {
        public List<Programme> epgProgramme = new List<Programme>();
    }
}
