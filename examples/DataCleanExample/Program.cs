// The engine's example: cleans a CSV file with a rule set into an output CSV file through the
// job manager, as the batch clean job runs.
//   dotnet run --project examples/DataCleanExample -- rules.dataclean in.csv out.csv
using System;
using System.IO;
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;

if (args.Length != 3)
{
    Console.Error.WriteLine("usage: DataCleanExample <rules.dataclean> <in.csv> <out.csv>");
    return 2;
}

var rules = DataCleanRules.FromFile(Path.GetFullPath(args[0]));
var input = Path.GetFullPath(args[1]);
var output = Path.GetFullPath(args[2]);

var source = new CSVSourceDescriptor(
    new DirectorySourceContainer { Location = Path.GetDirectoryName(input) },
    new CSVSourceInstance { HasHeader = true },
    string.Empty,
    Path.GetFileName(input));
var target = new CSVTargetDescriptor(
    new DirectoryTargetContainer { DirectoryPath = Path.GetDirectoryName(output) },
    new CSVTargetInstanceDescriptor(),
    output);

var manager = new JobExecuteManager(true);
manager.StartProcessing(new[] { rules });
var tracker = manager.QueueCleanTask(source, target);
tracker.WaitComplete(-1);
manager.StopProcessing();

Console.WriteLine($"Status: {tracker.Status}");
Console.WriteLine($"Rows:   {tracker.RowCount}");
if (!tracker.IsSucessful())
{
    Console.WriteLine($"Error:  {tracker.Message}");
    return 1;
}
Console.WriteLine($"Output: {output}");
return 0;
