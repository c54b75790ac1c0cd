// Stand-in host, not part of the game: does what Unity would do to start it. It supplies the placeholder content,
// creates the Engine object as the first scene would, runs frames in real time until Application.Quit or the end of
// input, and hands in typed input: a line naming an active object clicks it, a key name presses that key for a frame.
//   dotnet run --project stubs/Host -- [--first LoginModule|MainModule] [--ip 127.0.0.1] [--port 9000]
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.FirstModuleEnum first = Engine.FirstModuleEnum.LoginModule;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--first": first = (Engine.FirstModuleEnum)Enum.Parse(typeof(Engine.FirstModuleEnum), args[i + 1]); break;
                case "--ip": ProjectConfig.Instance.socketTest_ip = args[i + 1]; break;
                case "--port": ProjectConfig.Instance.socketTest_port = int.Parse(args[i + 1]); break;
            }
        }
        Content.Register();
        EngineHost.echo = true;
        new GameObject("Engine").AddComponent<Engine>().firstModule = first;

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool inputEnded = false;
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Enqueue(line.Trim());
            }
            inputEnded = true;
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (!EngineHost.hasQuit && !(inputEnded && lines.IsEmpty))
        {
            string line;
            while (lines.TryDequeue(out line))
            {
                Hand(line);
            }
            Thread.Sleep(15);
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.Step((float)(now - last));
            last = now;
        }
    }

    static void Hand(string line)
    {
        KeyCode key;
        GameObject go = line.Length > 0 ? GameObject.Find(line) : null;
        if (go != null)
        {
            Console.WriteLine(EngineHost.Click(go) ? "> clicked " + line : "> " + line + " does not answer a click");
        }
        else if (Enum.TryParse(line, true, out key))
        {
            EngineHost.PressKey(key);
        }
        else if (line.Length > 0)
        {
            Console.WriteLine("> nothing active is named " + line);
        }
    }
}
