// The program's start: plays Unity's part for the game's scripts. Starts the scene named on the command line (default Loading) and runs the commands read from standard input.
var session = new HostSession();
session.Start(args.Length > 0 ? args[0] : "Loading");
for (string line; !session.Ended && (line = System.Console.ReadLine()) != null;)
	session.Execute(line);
