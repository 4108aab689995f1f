// The start: loads the game's scene, then plays it from commands typed one a line until the input ends.
using System;

Host.Load();
for (string line; (line = Console.ReadLine()) != null;)
    Host.Do(line);
