/*
 * Holds two ad popup flags, storing each one both in a field and in the inherited hash table under
 * its Constants key, so the table mirrors the properties.
 */
using System;
using System.Collections;
namespace AdColony
{
    public class AdOptions : Options
    {
        bool show_prepopup;
        bool show_postpopup;


        public bool ShowPrePopup
        {
            get
            {
                return show_prepopup;
            }
            set
            {
                show_prepopup = value;
                hash [Constants.AdOptionsPrePopupKey] = show_prepopup;
            }
        }


        public bool ShowPostPopup
        {
            get
            {
                return show_postpopup;
            }
            set
            {
                show_postpopup = value;
                hash [Constants.AdOptionsPostPopupKey] = show_postpopup;
            }
        }

        public AdOptions ()
        {
        }

        public AdOptions(Hashtable values) : base (values )
        {
            if( values != null )
            {
                // Replaces hash with a copy of values after the base constructor runs; a key
                // absent from values leaves its flag false, and a null table leaves both flags
                // false.
                this.hash = new Hashtable (values);
                if( values.ContainsKey( Constants.AdOptionsPrePopupKey ) )
                    show_prepopup = Convert.ToBoolean (values [Constants.AdOptionsPrePopupKey]);
                if( values.ContainsKey( Constants.AdOptionsPostPopupKey ) )
                    show_postpopup = Convert.ToBoolean (values [Constants.AdOptionsPostPopupKey]);
            }
        }
    }
}
