// Starts the game on the scene named by the first argument ("menu" when none) and reads host
// commands from standard input.
Host.Start(args.Length > 0 ? args[0] : "menu");
Host.Run(System.Console.In);
