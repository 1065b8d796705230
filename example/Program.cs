// The example: the game's scripts on the engine stand-in, driven by one typed command a line (README).
using System;

Host host = new Host();
// The first command runs before any input is read, so the session opens in the garage.
Console.Write(host.Run("garage"));
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write("> " + line + "\n" + host.Run(line));
}
