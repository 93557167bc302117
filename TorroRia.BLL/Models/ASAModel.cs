/*
 * Holds a detected installation's path and version, with an optional 64-bit flag and message
 * severity.
 */
namespace TorroRia.BLL.Models
{
    public class ASAModel
    {
        public ASAModel(string path, string version)
        {
            this.Path = path;
            this.Version = version;
        }
        public ASAModel(string path, string version, bool is64Bit)
        {
            this.Path = path;
            this.Version = version;
            this.Is64Bit = is64Bit;
        }
        public ASAModel(string path, string version, bool is64Bit, MessageTypeEnum type)
        {
            this.Path = path;
            this.Version = version;
            this.Is64Bit = is64Bit;
            this.Type = type;
        }
        public string Path { get; set; }

        public string Version { get; set; } 

        /// <summary>
        /// No constructor sets DetailVersion; it stays null unless assigned afterwards. With
        /// shorter constructors, Is64Bit stays false and Type stays 0, which names no
        /// MessageTypeEnum member.
        /// </summary>
        public string DetailVersion { get; set; }

        public bool Is64Bit { get; set; } 

        public MessageTypeEnum Type { get; set; }

    }
}
