// The device stand-in's start: Device [--web FOLDER]. It installs the app (the PrirerixDroid
// assembly), starts it and then reads one command a line: "tap N" or "tap TEXT" (the element of
// that number, or the first that shows TEXT), "pick ITEM", "back", or an empty line to show the
// screen again. The web folder defaults to the sample beside the program.
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Stubs.Device
{
    static class Program
    {
        const int SettleMilliseconds = 500;

        static void Main(string[] args)
        {
            string web = args.Length == 2 && args[0] == "--web" ? args[1] : Path.Combine(AppContext.BaseDirectory, "web");
            var phone = Phone.Start(Assembly.Load("PrirerixDroid"), web);
            Thread.Sleep(SettleMilliseconds);
            Console.Write(phone.Screen());
            string line;
            while (!phone.Activity.IsFinishing && (line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 2);
                try
                {
                    switch (words[0])
                    {
                        case "tap" when words.Length == 2:
                            phone.Tap(words[1]);
                            break;
                        case "pick" when words.Length == 2:
                            phone.Pick(words[1]);
                            break;
                        case "back":
                            phone.Back();
                            break;
                        case "":
                            break;
                        default:
                            Console.WriteLine("commands: tap N, tap TEXT, pick ITEM, back, or an empty line");
                            continue;
                    }
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                    continue;
                }
                Thread.Sleep(SettleMilliseconds);
                Console.Write(phone.Screen());
            }
        }
    }
}
