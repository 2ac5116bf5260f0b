/*
 * Stand-in for the host program's shared forms and views (not available here): the template form that
 * shows a plug-in's working form, the base form of working forms, the browser control and the result
 * and log views. Plain working Windows Forms replacements with the members the plug-in uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    /// <summary>The host's frame around a plug-in: it shows the working form filling its client area.</summary>
    public class FrmTemplate : UIForm
    {
        public FrmTemplate(Account account, dynamic frmMenu, Form pluginForm)
        {
            Text = account.Code;
            Size = new Size(1000, 700);
            pluginForm.TopLevel = false;
            pluginForm.FormBorderStyle = FormBorderStyle.None;
            pluginForm.Dock = DockStyle.Fill;
            Controls.Add(pluginForm);
            pluginForm.Show();
        }
    }

    /// <summary>A working form: the host runs its Process.</summary>
    public abstract class FrmWithCallBack : UIForm
    {
        public abstract Task Process();
    }

    /// <summary>The browser control: a WebView2 and a navigation that waits for the page.</summary>
    public class BrowserView : Panel
    {
        public readonly Microsoft.Web.WebView2.WinForms.WebView2 WebView = new Microsoft.Web.WebView2.WinForms.WebView2 { Dock = DockStyle.Fill };

        public BrowserView()
        {
            Controls.Add(WebView);
        }

        public async Task NavigateAndWaitAsync(string url, int timeout)
        {
            await Task.WhenAny(WebView.CoreWebView2.LoadAsync(url), Task.Delay(timeout));
            WebView.Text = url + Environment.NewLine + WebView.CoreWebView2.Document.Title;
        }
    }

    /// <summary>The result view: the leads in a grid, and the raw rows that a listing gives.</summary>
    public class ResultView : GroupBox
    {
        public readonly DataTable dt = new DataTable();
        public readonly List<string[]> Rows = new List<string[]>();
        public readonly List<Lead> Datas = new List<Lead>();

        public ResultView()
        {
            foreach (string column in new[] { nameof(Lead.Name), nameof(Lead.Phone), nameof(Lead.Address), nameof(Lead.Url) })
                dt.Columns.Add(column);
            Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = dt, ReadOnly = true });
        }

        public void AddData(Lead lead)
        {
            Datas.Add(lead);
            dt.Rows.Add(lead.Name, lead.Phone, lead.Address, lead.Url);
        }

        public void Translate() => Text = BaseConfig<FormTranslation>.Current.Results;
    }

    /// <summary>The log view: each entry kept as a Log and shown as a line; safe to call from any thread.</summary>
    public class LogView : GroupBox
    {
        public readonly List<Log> Datas = new List<Log>();
        readonly ListBox lines = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public LogView()
        {
            Controls.Add(lines);
        }

        public void AddData(string ToolName, string Message, string Category, bool AddToDebug)
        {
            var log = new Log { Time = DateTime.Now, ToolName = ToolName, Message = Message, Category = Category };
            lock (Datas) Datas.Add(log);
            if (AddToDebug) App.Debug(Message, Category);
            Action show = () => lines.Items.Add($"{log.Time:T} [{Category}] {Message}");
            if (InvokeRequired) BeginInvoke(show); else show();
        }

        public void Translate() => Text = BaseConfig<FormTranslation>.Current.Logs;
    }
}
