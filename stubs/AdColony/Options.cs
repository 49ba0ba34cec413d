// Stand-in for AdColony.Options (the AdColony SDK's option base): the options are kept in a Hashtable.
using System.Collections;

namespace AdColony
{
    public class Options
    {
        protected Hashtable hash;

        public Options()
        {
            hash = new Hashtable();
        }

        public Options(Hashtable values)
        {
            hash = values != null ? values : new Hashtable();
        }
    }
}
