/*
 * Describes one running step for a component: a process id and name plus the component's name,
 * type and file locations. Three constructors fill different subsets, so DownloadPath and
 * UnzipPath may be null depending on which one was used.
 */
using TorroRia.Model;
using System;

namespace TorroRia.BLL.Models
{
    public class ProcessModel
    {
        /// <summary>
        /// Download form: sets the download path, file name and parent path; UnzipPath stays null.
        /// </summary>
        public ProcessModel(int processId, string processName, string componentName, string componentType, string downloadPath, string fileName, string parentPath)
        {
            this.ComponentName = componentName;
            this.ComponentType = componentType;
            this.ProcessId = processId;
            this.ProcessName = processName;
            this.DownloadPath = downloadPath;          
            this.ParentPath = parentPath;
            this.FileName = fileName;
        }
        /// <summary>
        /// Install form: copies name, type, parent path, zip file name and unzip path from im,
        /// which must not be null; DownloadPath stays null. ZipRelievePath feeds UnzipPath and
        /// ZipfileName feeds FileName.
        /// </summary>
        public ProcessModel(int processId, string processName, InstallModel im)
        {
            this.ComponentName = im.ComponentName;
            this.ComponentType = im.Type;
            this.ProcessId = processId;
            this.ProcessName = processName;
            this.ParentPath = im.ParentPath;
            this.FileName = im.ZipfileName;         
            this.UnzipPath = im.ZipRelievePath;
        }

       /// <summary>
       /// Identity only: every path and file name stays null.
       /// </summary>
       public ProcessModel(int processId, string processName, string componentName, string componentType)
        {
            this.ComponentName = componentName;
            this.ComponentType = componentType;
            this.ProcessId = processId;
            this.ProcessName = processName;
        }
        public int ProcessId { get; set; }
        public string ComponentName { get; set; }
        public string ComponentType { get; set; }

        public string ProcessName { get; set; }
        public string DownloadPath { get; set; }
        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets the parent path.
        /// </summary>
        /// <value>
        /// The parent path.
        /// </value>
        public string ParentPath { get; set; }
        /// <summary>
        /// Gets or sets the unzip path.
        /// </summary>
        /// <value>
        /// The unzip path.
        /// </value>
        public string UnzipPath { get; set; }
    }
}
