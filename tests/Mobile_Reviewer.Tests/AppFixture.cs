using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using StandIn;
using Xunit;

namespace Mobile_Reviewer.Tests;

/// <summary>
/// Runs the quiz service replacement on a free loopback port, with its own copy of the bank, points
/// the app at it and collects what the device prints. App tests share it, one at a time.
/// </summary>
public sealed class AppFixture : IDisposable
{
    private readonly Process service;
    private readonly StringWriter output = new();

    public string Server { get; }
    public string BankPath { get; }
    public string FeedbackPath { get; }

    public AppFixture()
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Mobile_Reviewer.slnx"))) root = Path.GetDirectoryName(root)!;
        var dll = Directory.GetFiles(Path.Combine(root, "stubs", "QuizService", "bin"), "QuizService.dll", SearchOption.AllDirectories)
            .OrderByDescending(File.GetLastWriteTimeUtc).First();
        var dir = Directory.CreateTempSubdirectory("reviewer-tests").FullName;
        BankPath = Path.Combine(dir, "bank.json");
        FeedbackPath = Path.Combine(dir, "feedback.log");
        File.Copy(Path.Combine(Path.GetDirectoryName(dll)!, "bank.json"), BankPath);

        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Server = $"http://127.0.0.1:{port}/api";
        service = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:{port} --bank \"{BankPath}\" --feedback \"{FeedbackPath}\"")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        })!;
        service.BeginOutputReadLine();
        service.BeginErrorReadLine();
        using var client = new HttpClient();
        for (var until = DateTime.Now.AddSeconds(30); ; Thread.Sleep(200))
        {
            try { client.PostAsync(Server + "/categories.php", new StringContent("{\"application_id\":4}", Encoding.UTF8, "application/json")).Wait(); break; }
            catch when (DateTime.Now < until) { }
        }
        Environment.SetEnvironmentVariable("REVIEWER_SERVER", Server);
        Device.Out = TextWriter.Synchronized(output);
    }

    /// <summary>Everything the device printed since the last call.</summary>
    public string TakeOutput()
    {
        var sb = output.GetStringBuilder();
        lock (Device.Out)
        {
            var text = sb.ToString();
            sb.Clear();
            return text;
        }
    }

    /// <summary>Launches the activity afresh against the service replacement.</summary>
    public void Start(Type activity)
    {
        Environment.SetEnvironmentVariable("REVIEWER_SERVER", Server);
        Device.Start(activity);
        TakeOutput();
    }

    /// <summary>Waits until the screen shows the text; returns that screen.</summary>
    public string WaitFor(string text, int seconds = 20)
    {
        var until = DateTime.Now.AddSeconds(seconds);
        string screen;
        while (!(screen = Device.Screen()).Contains(text))
        {
            Assert.Null(Device.Crash);
            if (DateTime.Now > until) Assert.Fail($"screen never showed \"{text}\":\n{screen}");
            Thread.Sleep(100);
        }
        return screen;
    }

    /// <summary>Runs device commands, one a line.</summary>
    public void Do(params string[] commands)
    {
        foreach (var command in commands) Device.Command(command);
        Assert.Null(Device.Crash);
    }

    public void Dispose()
    {
        if (!service.HasExited) service.Kill(true);
        service.Dispose();
    }
}

[CollectionDefinition("app")]
public sealed class AppCollection : ICollectionFixture<AppFixture> { }
