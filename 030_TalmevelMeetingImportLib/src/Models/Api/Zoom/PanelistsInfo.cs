/*
 * Zoom panelist list with its total record count; the constructor starts panelists as an empty
 * list rather than null.
 */
using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class PanelistsInfo
    {
        public PanelistsInfo()
        {
            this.panelists = new List<Panelist>();
        }

        public long total_records { get; set; }
        public List<Panelist> panelists { get; set; }
    }
}
