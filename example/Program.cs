// Imports one video file into an AMS server, then lists the server's programs.
// Usage: mono example/bin/Debug/net48/Example.exe HOST PORT VIDEOFILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using EltaTo.AMS.ClientTools;
using EltaTo.AMS.ClientTools.Agent.Storage;
using EltaTo.AMS.ClientTools.Agent.Video.Browser.List;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.AMS.ClientTools.Agent.Video.ImportEx;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using EltaTo.Storage;

public static class Program
{
    public static int Main(string[] args)
    {
        // Exactly three arguments are required. Wrong usage exits with code 2, while failures
        // after this point exit with code 1 through Fail.
        if (args.Length != 3)
        {
            Console.Error.WriteLine("Usage: Example HOST PORT VIDEOFILE");
            return 2;
        }
        AMSServerAddress server = new AMSServerAddress(args[0], int.Parse(args[1]));
        // One event is shared by all three server calls. Each step resets it, starts an
        // asynchronous agent and blocks on WaitOne until a handler sets it. The error variable is
        // shared the same way.
        ManualResetEvent done = new ManualResetEvent(false);
        Exception error = null;

        // What the file is, from its name.
        SourceInformation source = new SourceInformation(new FileInfo(args[2]));
        // A TV file is identified by title, season, and first and last episode; any other file by
        // title and movie year.
        IdentificationInformation identification = source.DeducedIsTV
            ? MetadataMigrationTool.NewIdentificationInformation(source.DeducedTitle, source.DeducedTVSeason, source.DeducedTVEpisode_First, source.DeducedTVEpisode_Last)
            : MetadataMigrationTool.NewIdentificationInformation(source.DeducedTitle, source.DeducedMovieYear);
        Console.WriteLine("Identified as " + source.DeducedTitle + (source.DeducedIsTV ? " (TV)" : " (" + source.DeducedMovieYear + ")"));

        // Where the server wants it.
        StorageLocation location = null;
        StorageAgent storage = new StorageAgent(server);
        // This handler wakes the main thread only when completion brings an exception; a
        // successful selection wakes it through OnLocationSelected instead. The wait has no
        // timeout.
        storage.OnComplete += (sender, cancelled, e) => { if (e != null) { error = e; done.Set(); } };
        storage.OnLocationSelected += (sender, selected) => { location = selected; done.Set(); };
        // Asks the server for a place for a video of the source file's size in bytes; the answer
        // arrives through the handlers above.
        storage.SelectLocation(MediaKind.Video, (ulong)source.LengthInBytes);
        done.WaitOne();
        if (error != null)
            return Fail("No storage location", error);
        // The server runs on this machine, so its folder is written directly.
        DestinationInformation destination = new DestinationInformation(location, location.Folder);
        // Derives the destination file names from the deduced title and the source file.
        // GetMediaFile later reports the media file that results.
        destination.BuildFilenames(source.DeducedTitle, MediumKind.File, source.File);

        // Copy it there and register it.
        done.Reset();
        // Holds the last step printed, where a step is progress / 1000, so each step prints once.
        // A progress of 4570 and then 4990 both fall in step 4, so only the first prints.
        int shown = -1;
        ImportVideoAgent import = new ImportVideoAgent(server);
        import.OnProgress += (sender, progress) => { if ((int)progress / 1000 > shown) { shown = (int)progress / 1000; Console.WriteLine("Importing " + progress / 100 + "%"); } };
        import.OnComplete += (sender, time, cancelled, e) => { error = e; done.Set(); };
        import.Start(new ImportInformation(source, identification, destination));
        // OnComplete assigns e even when it is null, so error stays null after a successful
        // import.
        done.WaitOne();
        if (error != null)
            return Fail("Import failed", error);
        Console.WriteLine("Imported to " + destination.GetMediaFile().FullName);

        // What the server holds now.
        done.Reset();
        List<VProgram> programs = null;
        ListVideoAgent<VProgram> list = new ListVideoAgent<VProgram>(server, 50, false);
        list.OnComplete += (sender, items, total, cancelled, e, selection) => { programs = items; error = e; done.Set(); };
        list.Start(0, 0, null, null, null, null, Guid.Empty, Guid.Empty, Guid.Empty, AudienceRating.None, null, "", true, ListVideoAgent<VProgram>.PostFetchSelection.Default);
        done.WaitOne();
        if (error != null)
            return Fail("Listing failed", error);
        Console.WriteLine("Programs on the server:");
        // Reached only when OnComplete reported no error; programs is the item list that
        // OnComplete delivered.
        foreach (VProgram program in programs)
            Console.WriteLine("  " + program.TitleDisplay + " " + program.ReleaseDate);
        return 0;
    }

    /// <summary>
    /// Prints which step failed and the exception's message on standard error, then gives exit code
    /// 1.
    /// </summary>
    private static int Fail(string what, Exception error)
    {
        Console.Error.WriteLine(what + ": " + error.Message);
        return 1;
    }
}
