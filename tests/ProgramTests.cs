/*
 * Runs the program's Main under xUnit, answering its message boxes from a WinForms timer, and
 * checks the per-user registry key it writes or removes. The first test's runs build on each
 * other: Cancel with no key, Yes to create it, Cancel to keep it, then No to delete it. The second
 * test blocks the key's storage path so writing fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

public class ProgramTests
{
    const string KeyPath = @"SOFTWARE\CANDYSOFT\KAKURENBO";

    // Runs the real Main and answers each box in turn; returns the captions of the boxes shown.
    static List<string> Run(params DialogResult[] answers)
    {
        var captions = new List<string>();
        Form answered = null;
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            // Ticks every 100 ms; the last open form is taken as the current box, and a box
            // already answered is skipped so each answer is used once.
            if (Application.OpenForms.Count == 0) return;
            var box = Application.OpenForms[Application.OpenForms.Count - 1];
            if (box == answered) return;
            answered = box;
            captions.Add(box.Text);
            // Setting DialogResult closes the modal box; after the Add, the first box gets
            // answers[0].
            box.DialogResult = answers[captions.Count - 1];
        };
        timer.Start();
        // Main runs on this thread, and its modal loops pump messages, so the timer ticks inside
        // them.
        AppDomain.CurrentDomain.ExecuteAssemblyByName("Program");
        timer.Dispose();
        return captions;
    }

    static RegistryKey Key() => Registry.CurrentUser.OpenSubKey(KeyPath);

    [Fact]
    public void CancelYesAndNo()
    {
        // Passing false avoids an exception when the key is already absent.
        Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
        Assert.Equal(new[] { "游戏环境配置" }, Run(DialogResult.Cancel));
        Assert.Null(Key());

        Assert.Equal(new[] { "游戏环境配置", "操作成功" }, Run(DialogResult.Yes, DialogResult.OK));
        using (var key = Key())
        {
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, key.GetValue("Install folder"));
            Assert.Equal(0, key.GetValue("Type"));
            Assert.Equal(RegistryValueKind.DWord, key.GetValueKind("Type"));
        }

        Run(DialogResult.Cancel);
        Assert.NotNull(Key());

        Assert.Equal(new[] { "游戏环境配置", "操作成功" }, Run(DialogResult.No, DialogResult.OK));
        Assert.Null(Key());
    }

    [Fact]
    public void FailureShowsErrorBox()
    {
        Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
        // Mono keeps the registry as files, so a plain file at the key's directory path stops the
        // key being created.
        var blocker = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".mono/registry/CurrentUser/software/candysoft/kakurenbo");
        Directory.CreateDirectory(Path.GetDirectoryName(blocker));
        File.WriteAllText(blocker, "");
        try
        {
            Assert.Equal(new[] { "游戏环境配置", "错误" }, Run(DialogResult.Yes, DialogResult.OK));
        }
        finally
        {
            File.Delete(blocker);
        }
    }
}
