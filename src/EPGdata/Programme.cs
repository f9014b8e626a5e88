namespace EPGdata
{
    /// <summary>
    /// One guide entry; start and stop read "yyyyMMddHHmmss +hhmm".
    /// </summary>
    public class Programme
    {
        public string channel;
        public string start;
        public string stop;
        public string title;
        public string desc;
    }
}
