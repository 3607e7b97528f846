/*
 * Container pairing schedule entries with program blocks, filled by build_schedule.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel.Data ;

namespace SyroVia
{
    public class schedule
    {
        public List<Schedule> entries;
        public List<ProgramBlock> program_blocks;
    }
}
