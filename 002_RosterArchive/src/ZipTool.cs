using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading;
using DormeVik.Connectors.Hosted.Models;
using System.Text.Json;

namespace RosterArchive
{
    /// <summary>
    /// This is designed to create a .zip file at a specified directory (on the local file system or network share location)
    /// and then zip into that archive files (on the local or network file system) along with one optional new file that is generated (manifest.json) 
    /// </summary>
    public class ZipTool
    {
        /// <summary>
        /// The logger provided by the executing host application
        /// </summary>
        private readonly Action<string> logger;

        /// <summary>
        /// Constructor which requires logging delegate as first parameter
        /// </summary>
        /// <param name="logger"></param>
        public ZipTool(Action<string> logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// This function will create a zip file at the targetDirectory with the targetFileName provided.
        /// It will then add all the files when on the filesToZip list.
        /// </summary>
        /// <param name="targetDirectory"></param>
        /// <param name="targetFileName"></param>
        /// <param name="filesToZip"></param>
        /// <returns></returns>
        public string CreateArchive(string targetDirectory, string targetFileName, IEnumerable<FileInfo> filesToZip, HostedManifest manifest = null)
        {
            // Path.Combine returns targetFileName unchanged when it is rooted, so an absolute name
            // ignores targetDirectory.
            var archiveFullPath = Path.Combine(targetDirectory, targetFileName);
            // If the zip file exists, delete it
            if (File.Exists(archiveFullPath))
            {
                // FileMode.Create below would also truncate an existing file; deleting first keeps
                // the logged replacement explicit.
                File.Delete(archiveFullPath);
                //Give the file system a bit of time to clean the file
                Thread.Sleep(3000);
                logger($"Deleted existing zip file at {archiveFullPath}.");
            }

            // open the file stream on the destination path
            var fsOut = File.Open(archiveFullPath, FileMode.Create);
            var zip = new ZipOutputStream(fsOut);
            zip.SetLevel(3); //0-9, 9 being the highest compression
            // With Zip64 off, entries or archives past the 4 GB zip limits make the library throw
            // rather than write Zip64 records.
            zip.UseZip64 = UseZip64.Off;
            try
            {
                foreach (FileInfo file in filesToZip)
                    CreateZipEntry(zip, file);

                // Create and save a new zip entry with the json metadata to the archive
                CreateZipManifest(zip, manifest);
            }
            catch
            {
                // An exception from any entry closes the file and removes the partial archive.
                fsOut.Dispose();
                File.Delete(archiveFullPath);
                throw;
            }

            // Write the end of archive data
            zip.IsStreamOwner = true;
            // Close writes the central directory; with IsStreamOwner true it also closes the
            // underlying file stream, so the archive is unreadable without it.
            zip.Close();

            logger($"{targetFileName} file created in destination {targetDirectory}.");
            return archiveFullPath;
        }

        /// <summary>
        /// Creates a manifest.json file and adds it to the new zip file being created.
        /// </summary>
        /// <param name="zip"></param>
        /// <param name="manifest"></param>
        private void CreateZipManifest(ZipOutputStream zip, HostedManifest manifest)
        {
            // A null manifest is allowed and produces an archive holding only the listed files.
            if (manifest == null)
            {
                this.logger("Skipping manifest JSON creation as a manifest was not provided.");
                return;
            }

            // Create the zip entry
            var zipEntry = new ZipEntry("manifest.json");
            // The entry name is fixed, so a listed file also named manifest.json gives two entries
            // with the same name.
            zip.PutNextEntry(zipEntry);

            // Serializes with default options, so property names keep their C# casing.
            byte[] buffer = JsonSerializer.SerializeToUtf8Bytes(manifest);
            zip.Write(buffer, 0, buffer.Length);

            // Add entry!
            zip.CloseEntry();
            this.logger("Manifest.json added to archive.");
        }

        /// <summary>
        /// This method will add the file defined in the sourceFile to the given ZipOutputSteam in the destinationFolder.
        /// It chunks the adding of file to a ZipOutputStream as suggested in the example on:
        /// https://github.com/icsharpcode/SharpZipLib/wiki/Zip-Samples#-workaround-for-c-out-of-memory-exceptions
        /// </summary>
        /// <param name="zip"></param>
        /// <param name="sourceFile"></param>
        /// <param name="destinationFolder"></param>
        public void CreateZipEntry(ZipOutputStream zip, FileInfo sourceFile, string destinationFolder = "", string destinationFileName = null)
        {
            // An empty destinationFolder leaves the name as the file name, placing the entry at
            // the archive root.
            var fileName = destinationFileName ?? sourceFile.Name;
            var relativeFilePath = Path.Combine(destinationFolder, fileName);

            // CleanName turns backslashes into forward slashes and drops any drive or leading
            // slash, so entry paths stay relative.
            relativeFilePath = ZipEntry.CleanName(relativeFilePath);

            logger("Adding file " + relativeFilePath + " to archive from source path " + sourceFile.FullName);

            // Size is set from the file length up front, so the file must not grow or shrink while
            // it is copied.
            var entry = new ZipEntry(relativeFilePath)
            {
                DateTime = sourceFile.LastWriteTime,
                Size = sourceFile.Length
            };
            zip.PutNextEntry(entry);

            byte[] buffer = new byte[4096];
            using (var sourceStream = File.OpenRead(sourceFile.FullName))
            {
                // Copying through a fixed 4096-byte buffer keeps memory flat regardless of file
                // size.
                StreamUtils.Copy(sourceStream, zip, buffer);
            }
            zip.CloseEntry();
        }
    }
}
