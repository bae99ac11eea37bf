/*
 * Holds ten nullable integer slots, C0 through C9. One of three constructors fills them: with ten
 * explicit values, with a run of ten consecutive numbers from a start, or with a run that stops
 * after a given count and leaves the remaining slots null.
 */
namespace 边缘网关lite版配置工具.UC
{
    public class Columns
    {
        public int? C0 { get; set; }
        public int? C1 { get; set; }
        public int? C2 { get; set; }
        public int? C3 { get; set; }
        public int? C4 { get; set; }
        public int? C5 { get; set; }
        public int? C6 { get; set; }
        public int? C7 { get; set; }
        public int? C8 { get; set; }
        public int? C9 { get; set; }

        public Columns(int c0, int c1, int c2, int c3, int c4, int c5, int c6, int c7, int c8, int c9)
        {
            C0 = c0;
            C1 = c1;
            C2 = c2;
            C3 = c3;
            C4 = c4;
            C5 = c5;
            C6 = c6;
            C7 = c7;
            C8 = c8;
            C9 = c9;
        }

        public Columns(int start)
        {
            C0 = start;
            C1 = start+1;
            C2 = start + 2;
            C3 = start + 3;
            C4 = start + 4;
            C5 = start + 5;
            C6 = start + 6;
            C7 = start + 7;
            C8 = start + 8;
            C9 = start + 9;
        }

        /// <summary>
        /// Fills the first range slots with start, start+1 and so on, and leaves the rest null. For
        /// example, start 20 with range 3 gives C0=20, C1=21 and C2=22, with C3 to C9 null. A range
        /// of zero or less leaves every slot null, and ten or more fills them all.
        /// </summary>
        public Columns(int start,int range)
        {
            C0 = range > 0 ? start : (int?)null;
            C1 = range > 1 ? start + 1 : (int?)null;
            C2 = range > 2 ? start + 2 : (int?)null;
            C3 = range > 3 ? start + 3 : (int?)null;
            C4 = range > 4 ? start + 4 : (int?)null;
            C5 = range > 5 ? start + 5 : (int?)null;
            C6 = range > 6 ? start + 6 : (int?)null;
            C7 = range > 7 ? start + 7 : (int?)null;
            C8 = range > 8 ? start + 8 : (int?)null;
            C9 = range > 9 ? start + 9 : (int?)null;
        }
    }
}
