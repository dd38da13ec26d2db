/*
 * Unpacks the file entries of a zip archive under an output folder, creating subfolders as needed,
 * then closes the archive and deletes the archive file. Entries are copied through a 4 KB buffer,
 * and exceptions are not caught here.
 */
using UnityEngine;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public static class ExtractZipFile
{
	 public static void Run(string fileIn, string outPath)
	 {
		  ZipFile zf = null;
		try
		{
		System.IO.FileStream fs = File.OpenRead(fileIn);
		zf = new ZipFile(fs);
		// The trailing separator makes the prefix test exact: with base /out/, a path such as
		// /outside/a is skipped.
		string basePath = Path.GetFullPath(string.IsNullOrEmpty(outPath) ? "." : outPath);
		if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			basePath += Path.DirectorySeparatorChar;
		}
		foreach (ZipEntry zipEntry in zf)
			{
				if (!zipEntry.IsFile)
				{
					continue;           // Ignore directories
				}
				String entryFileName = zipEntry.Name;

				String fullZipToPath = Path.GetFullPath(Path.Combine(outPath, entryFileName));
				if (!fullZipToPath.StartsWith(basePath, StringComparison.Ordinal))
				{
					continue;           // Ignore entries outside outPath
				}

				byte[] buffer = new byte[4096];     // 4K is optimum
				Stream zipStream = zf.GetInputStream(zipEntry);
				string directoryName = Path.GetDirectoryName(fullZipToPath);

				if (directoryName.Length > 0)
				{
					Directory.CreateDirectory(directoryName);
				}

				using (FileStream streamWriter = File.Create(fullZipToPath))
				{
				StreamUtils.Copy(zipStream, streamWriter, buffer);
				}
			}
		}
		finally
		{
			// This runs even when extraction throws, so an archive that opened is deleted after a
			// partial extraction.
			if( zf != null )
			{
				zf.IsStreamOwner = true; // Makes close also shut the underlying stream
				zf.Close(); // Ensure we release resources
				File.Delete( fileIn );
			}
		}
	 }
}
