/*
 * Plain holder for a name, location, version and shortcut string, with no logic.
 */
using System;

namespace TorroRia.Model
{
    public class RegModel
    {
        
        public String Name { get; set; }

        public String Location { get; set; }

        public String Version { get; set; }

        public String Shortcut { get; set; }
    }
}
