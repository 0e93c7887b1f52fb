/*
 * Settings window logic: loading fills the four connection fields from the config, Save writes
 * them back, and each log-in button saves them before awaiting the matching JellyfinAPI log-in.
 * JellyfinAPI.formClosed is shared with JellyfinAPI and tracks whether the window is open.
 */
using System;
using System.Windows.Forms;

namespace JellyfinRPC
{
    partial class ConfigForm : Form
    {
        public ConfigForm()
        {
            InitializeComponent();
        }

        private void ConfigForm_Load(object sender, EventArgs e)
        {
            // Cleared on every load, so a window shown again after an earlier close counts as
            // open.
            JellyfinAPI.formClosed = false;
            textBox1.Text = ConfigManager.GetEntry("ServerURL");
            textBox2.Text = ConfigManager.GetEntry("APIKey");
            textBox3.Text = ConfigManager.GetEntry("UserID");
            textBox4.Text = ConfigManager.GetEntry("DiscordClientID");
        }

        private void ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            JellyfinAPI.formClosed = true;
        }

        /// <summary>
        /// The username and password boxes are never stored; they reach only the log-in call.
        /// </summary>
        private void SaveSettings()
        {
            ConfigManager.SetEntry("ServerURL", textBox1.Text);
            ConfigManager.SetEntry("APIKey", textBox2.Text);
            ConfigManager.SetEntry("UserID", textBox3.Text);
            ConfigManager.SetEntry("DiscordClientID", textBox4.Text);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }

        // Both log-ins read the stored ServerURL, so the fields are stored first.
        private async void button2_Click(object sender, EventArgs e)
        {
            SaveSettings();
            await JellyfinAPI.GetTokenFromUsernameAndPassword(textBox5.Text, textBox6.Text);
        }

        /// <summary>
        /// The tests read the Quick Connect code, and then the result, from label9.
        /// </summary>
        private async void button3_Click(object sender, EventArgs e)
        {
            SaveSettings();
            await JellyfinAPI.AuthWithQuickConnect();
        }
    }
}
