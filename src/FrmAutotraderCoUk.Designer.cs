using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmAutotraderCoUk
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TabMain = new UITabControl { Dock = DockStyle.Fill };
            this.TabProcess = new TabPage();
            this.TabResult = new TabPage();
            this.TabLogs = new TabPage();
            this.PnlProcess = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            this.LblCategory = new UILabel { AutoSize = true };
            this.LblLimitResults = new UILabel { AutoSize = true };
            this.LblData = new UILabel { AutoSize = true };
            this.LblSaveToList = new UILabel { AutoSize = true };
            this.LblOptions = new UILabel { AutoSize = true };
            this.IsDebug = new UICheckBox { AutoSize = true };
            this.IsLoadImages = new UICheckBox { AutoSize = true };
            this.BtnProses = new UISymbolButton { AutoSize = true };
            this.BtnContinue = new UISymbolButton { AutoSize = true };
            this.BtnExportToExcel = new UISymbolButton { AutoSize = true };
            this.BtnOtherOptions = new UISymbolButton { AutoSize = true };
            this.BtnActions = new UISymbolButton { AutoSize = true };
            this.MnActions = new ContextMenuStrip(this.components);
            this.MnClearCache = new ToolStripMenuItem();
            this.MnTest = new ToolStripMenuItem();
            this.Progres = new ProgressBar { Width = 200 };
            this.timerSaveSetting = new System.Windows.Forms.Timer(this.components) { Interval = 60000 };
            this.Browser = new BrowserView { Dock = DockStyle.Fill };
            this.Result = new ResultView { Dock = DockStyle.Fill };
            this.Log = new LogView { Dock = DockStyle.Fill };

            this.MnActions.Items.AddRange(new ToolStripItem[] { this.MnClearCache, this.MnTest });
            this.PnlProcess.Controls.AddRange(new Control[] {
                this.LblCategory, this.LblLimitResults, this.LblData, this.LblSaveToList, this.LblOptions,
                this.IsDebug, this.IsLoadImages, this.BtnProses, this.BtnContinue, this.BtnExportToExcel,
                this.BtnOtherOptions, this.BtnActions, this.Progres });
            this.TabProcess.Controls.Add(this.Browser);
            this.TabProcess.Controls.Add(this.PnlProcess);
            this.TabResult.Controls.Add(this.Result);
            this.TabLogs.Controls.Add(this.Log);
            this.TabMain.TabPages.AddRange(new TabPage[] { this.TabProcess, this.TabResult, this.TabLogs });

            this.BtnProses.Click += new System.EventHandler(this.BtnProses_Click);
            this.BtnOtherOptions.Click += new System.EventHandler(this.BtnOtherOptions_Click);
            this.BtnActions.Click += (sender, e) => this.MnActions.Show(this.BtnActions, 0, this.BtnActions.Height);
            this.timerSaveSetting.Tick += new System.EventHandler(this.timerSaveSetting_Tick);
            this.FormClosing += new FormClosingEventHandler(this.FrmAutotraderCoUk_FormClosing);

            this.ClientSize = new System.Drawing.Size(984, 661);
            this.Controls.Add(this.TabMain);
            this.Name = "FrmAutotraderCoUk";
        }

        private UITabControl TabMain;
        private TabPage TabProcess;
        private TabPage TabResult;
        private TabPage TabLogs;
        private FlowLayoutPanel PnlProcess;
        private UILabel LblCategory;
        private UILabel LblLimitResults;
        private UILabel LblData;
        private UILabel LblSaveToList;
        private UILabel LblOptions;
        private UICheckBox IsDebug;
        private UICheckBox IsLoadImages;
        private UISymbolButton BtnProses;
        private UISymbolButton BtnContinue;
        private UISymbolButton BtnExportToExcel;
        private UISymbolButton BtnOtherOptions;
        private UISymbolButton BtnActions;
        private ContextMenuStrip MnActions;
        private ToolStripMenuItem MnClearCache;
        private ToolStripMenuItem MnTest;
        private ProgressBar Progres;
        private System.Windows.Forms.Timer timerSaveSetting;
        private BrowserView Browser;
        private ResultView Result;
        private LogView Log;
    }
}
