// Starts the game on the menu scene and reads host commands from standard input.
Host.Start();
Host.Run(System.Console.In);
