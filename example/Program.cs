using System;
using System.Globalization;
using System.Linq;

// Reads lines such as "0.5 right", "0.1 x" or "3": plays that many seconds holding those keys,
// then prints what the player sees and hears.
var room = new Room();
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    room.Play(float.Parse(words[0], CultureInfo.InvariantCulture), words.Skip(1).ToArray());
    Console.WriteLine(room.Status());
}
