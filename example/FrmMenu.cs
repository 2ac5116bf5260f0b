/*
 * The host's part, as an example: makes an account from the command line (code and id), loads the
 * plug-in for it, shows the plug-in's form and lets a person start, stop and reset its count. The
 * plug-in reports its count back through UpdateAccount.
 */
using System;
using System.Windows.Forms;
using Obsalin;

public class FrmMenu : Form
{
    readonly Label count = new Label { AutoSize = true };

    public FrmMenu(Account account)
    {
        var plugin = new AppPlugin(account, this);
        Text = plugin.Name();
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill };
        buttons.Controls.AddRange(new Control[] {
            NewButton("Start", () => plugin.Start()), NewButton("Stop", plugin.Stop), NewButton("Reset count", plugin.ResetCount), count });
        Controls.Add(buttons);
        ClientSize = new System.Drawing.Size(400, 40);
        Load += (sender, e) => plugin.PluginForm().Show(this);
    }

    static Button NewButton(string text, Action click)
    {
        var button = new Button { Text = text, AutoSize = true };
        button.Click += (sender, e) => click();
        return button;
    }

    public void UpdateAccount(Account account, string count) => this.count.Text = account.Code + ": " + count;

    [STAThread]
    static void Main(string[] args)
    {
        Application.Run(new FrmMenu(new Account { Code = args[0], Id = int.Parse(args[1]) }));
    }
}
