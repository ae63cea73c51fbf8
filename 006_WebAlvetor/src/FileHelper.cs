/*
 * Wraps file and directory operations so that a failure comes back as a returned exception, with
 * null meaning success, instead of being thrown. The atomic write streams into a sibling temporary
 * file and then moves it over the target. The read helper hands an open stream to a callback and
 * deletes the file if reading fails.
 */
using System;
using System.IO;

internal static class FileHelper
{
    public static System.Exception TryDeleteFile( string filePath )
    {
        System.Exception exception = null;

        try
        {
            if ( File.Exists( filePath ) )
                File.Delete( filePath );
        }
        catch ( System.Exception e )
        {
            exception = e;
        }

        return exception;
    }

    /// <summary>
    /// A missing directory counts as success; with recursive false, deleting a non-empty directory
    /// fails and that exception is returned.
    /// </summary>
    public static System.Exception TryDeleteDirectory( string directoryPath, bool recursive )
    {
        System.Exception exception = null;

        try
        {
            if ( Directory.Exists( directoryPath ) )
                Directory.Delete( directoryPath, recursive ); 
        }
        catch ( System.Exception e )
        {
            exception = e;
        }

        return exception;
    }

    public static System.Exception TryCopyFile( string sourceFilePath, string destFilePath, bool overwriteExistingDestFile )
    {
        try
        {
            File.Copy( sourceFilePath, destFilePath, overwriteExistingDestFile ); 
        }
        catch ( System.Exception e )
        {
            return e;
        }

        return null;
    }

    public static string GetTempSubdirectory( string subdirectoryName )
    {
        string tempSubdirectoryPath = Path.Combine( Path.GetTempPath(), subdirectoryName );

        // The unlocked check skips the lock once the directory exists, and the check inside the
        // lock stops concurrent callers from both creating it.
        if ( ! Directory.Exists( tempSubdirectoryPath ) )
        {
            lock ( typeof( FileHelper ) )
            {
                if ( ! Directory.Exists( tempSubdirectoryPath ) )
                    Directory.CreateDirectory( tempSubdirectoryPath );
            }
        }

        return tempSubdirectoryPath;
    }

    /// <summary>
    /// Each invalid character becomes an underscore, so the length is unchanged; for example "a/b"
    /// becomes "a_b".
    /// </summary>
    public static string SanitizeFileName( string fileName )
    {
        foreach ( char ch in Path.GetInvalidPathChars() )
            fileName = fileName.Replace( ch, '_' );

        foreach ( char ch in Path.GetInvalidFileNameChars() )
            fileName = fileName.Replace( ch, '_' );

        return fileName;
    }

    public static System.Exception TryWriteFileAtomically( string outputFilePath, System.Action<System.IO.Stream> writeCallback )
    {
        // For "data.bin" the callback writes to "data.bin.__TEMP__", and any leftover from an
        // earlier run is removed first.
        string tempFilePath = outputFilePath + ".__TEMP__";

        try
        {
            TryDeleteFile( tempFilePath );

            using ( FileStream fileStream = new FileStream( tempFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None ) )
            {
                writeCallback( fileStream );
            }

            // The old target is deleted first because this File.Move overload throws when the
            // destination exists.
            if ( File.Exists( outputFilePath ) )
                File.Delete( outputFilePath );

            File.Move( tempFilePath, outputFilePath );

            tempFilePath = null;      // Looks odd, but this is correct.
        }
        catch ( System.Exception e )
        {
            // A failed write also deletes the output file, so no target is left rather than the
            // previous version.
            if ( tempFilePath != null )
                TryDeleteFile( tempFilePath );

            TryDeleteFile( outputFilePath );

            return e;
        }

        return null;
    }

    public static System.Exception TryReadFile( string filePath, System.Action<System.IO.Stream> readCallback )
    {
        try
        {
            // A missing file returns null without calling the callback, the same result as a
            // successful read.
            if ( File.Exists( filePath ) )
            {
                using ( Stream fileStream = File.Open( filePath, FileMode.Open, FileAccess.Read, FileShare.Read ) )
                {
                    readCallback( fileStream );
                }
            }
        }
        catch ( System.Exception e )
        {
            TryDeleteFile( filePath );

            return e;
        }

        return null;
    }

    public static System.Exception TryGetLatestWriteTime( string sourceDirectoryPath, ref DateTime resultModifyDate )
    {
        // The result is reset before the try, so an early failure leaves MinValue. Only files
        // directly in the directory are scanned; subdirectory contents are not visited.
        resultModifyDate = DateTime.MinValue;

        try
        {
            DirectoryInfo di = new DirectoryInfo( sourceDirectoryPath );

            resultModifyDate = di.LastWriteTime;

            foreach ( string filePath in Directory.GetFiles( sourceDirectoryPath ) )
            {
                FileInfo fi = new FileInfo( filePath );

                if ( resultModifyDate < fi.LastWriteTime )
                    resultModifyDate = fi.LastWriteTime;

                if ( resultModifyDate < fi.CreationTime )
                    resultModifyDate = fi.CreationTime;
            }
        }
        catch ( System.Exception e )
        {
            return e;
        }

        return null;
    }
}
