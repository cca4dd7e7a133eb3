/*
 * Lets the user type an IP address or hostname and looks up the matching MAC address by reading
 * the output of `arp -a`. If the address is not cached, it sends a ping and reads `arp -a` again;
 * hostnames are first turned into an address with nslookup. The result appears in a coloured
 * label, and Save becomes available only after a successful lookup. Save checks the value with
 * LicenseServer, stores it in the public fields and closes the form, so the caller reads those
 * fields once the form has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace VeltaRio
{
  public class LCCustomMacAddress : Form
  {
    private Label custMacCapLbl;
    private Label ipAddressCapLbl;
    private TextBox ipAddressTxtBox;
    private Label macAddressCapLbl;
    private Label custMacAddressLbl;
    private Button saveMacAddressBtn;
    private Button getMacAddressBtn;
    private Button cancelMacAddressBtn;
    /// <summary>
    /// Holds the saved MAC as "0x" plus twelve hex digits, for example 00-1A-2B-3C-4D-5E becomes
    /// 0x001A2B3C4D5E; it stays empty unless Save succeeds.
    /// </summary>
    public string custMacAddress = "";
    public string custMacIPAddress = "";
    /// <summary>
    /// Set to true only by a successful Save and to false by Cancel; closing the window any other
    /// way leaves it unchanged.
    /// </summary>
    public bool closedBySaveButton = false;
    public bool macSelectedManually = false;
    private IContainer components = null;

    public LCCustomMacAddress()
    {
      InitializeComponent();
    }

    private void GetMacAddressBtn_Click(object sender, EventArgs e)
    {
      string ip = ipAddressTxtBox.Text;
      if (!(String.IsNullOrEmpty(ip)))
      {
        string macAddress = null;
        // A hostname goes through nslookup first, while anything that looks like a dotted number
        // goes straight to the ARP lookup.
        if (IsHostname(ip))
          macAddress = HostToMAC(ip);
        else
          macAddress = GetMacByIp(ip);
        // Puts the cursor back after the lookup helpers set the wait cursor.
        Cursor = Cursors.Default;
        if (macAddress != null)
        {
          custMacAddressLbl.BackColor = Color.LightGreen;
          custMacAddressLbl.Text = macAddress;
          saveMacAddressBtn.Enabled = true;
        }
        else
        {
          custMacAddressLbl.BackColor = Color.Coral;
          // Text 265 is both the starting text and the failure text, so Save reads a label
          // containing it as "no result".
          custMacAddressLbl.Text = LangStuff.GetText(265);
          saveMacAddressBtn.Enabled = false;
        }
      }
      else
      {
        custMacAddressLbl.BackColor = Color.White;
        custMacAddressLbl.Text = LangStuff.GetText(265);
        saveMacAddressBtn.Enabled = false;
      }
    }

    public bool IsHostname(string input)
    {
      if (!(String.IsNullOrEmpty(input)))
        return Regex.Matches(input, @"(?<ip>([0-9]{1,3}\.*){4})", RegexOptions.CultureInvariant).Count <= 0;
      else return false;
    }

    public string GetMacByIp(string ip)
    {
      List<MacIpPair> macIpPairs = GetAllMacAddressesAndIppairs();
      // Matches the exact IP string as arp printed it, so extra leading zeros or spaces in the
      // input will not match.
      int index = macIpPairs.FindIndex(x => x.IpAddress == ip);
      if (index >= 0)
      {
        return macIpPairs[index].MacAddress.ToUpper(CultureInfo.InvariantCulture);
      }
      else
      {
        IPAddress parsedIp;
        if (!IPAddress.TryParse(ip, out parsedIp))
          return null;
        // A ping makes the system resolve the neighbour and add it to the ARP cache; the wait is
        // capped at one second before the table is read again.
        ActiveForm.Cursor = Cursors.WaitCursor;
        Process process = new Process();
        process.StartInfo.FileName = "ping";
        process.StartInfo.Arguments = " " + parsedIp.ToString();
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.CreateNoWindow = true;
        process.Start();
        process.WaitForExit(1000);
        process.Close();
        ActiveForm.Cursor = Cursors.Default;

        macIpPairs = GetAllMacAddressesAndIppairs();
        index = macIpPairs.FindIndex(x => x.IpAddress == ip);
        if (index >= 0)
          return macIpPairs[index].MacAddress.ToUpper(CultureInfo.InvariantCulture);
        else
          return null;
      }
    }

    public string HostToMAC(string host)
    {
      // Only plain DNS names are passed on, and a leading '-' is refused so nslookup cannot read
      // the name as an option.
      if (Uri.CheckHostName(host) != UriHostNameType.Dns || host.StartsWith("-", StringComparison.Ordinal))
        return null;
      ActiveForm.Cursor = Cursors.WaitCursor;
      Process process = new Process();
      process.StartInfo.FileName = "nslookup"; 
      process.StartInfo.Arguments = " " + host;
      process.StartInfo.UseShellExecute = false;
      process.StartInfo.RedirectStandardOutput = true;
      process.StartInfo.CreateNoWindow = true;
      process.Start();
      process.WaitForExit(1500);
      string output = process.StandardOutput.ReadToEnd();
      process.Close();

      // The output is split on CR and LF separately, and the empty strings this leaves are
      // removed.
      List<string> splitOutput = new List<string>(output.Split(Environment.NewLine.ToCharArray()));
      splitOutput.RemoveAll(str => String.IsNullOrEmpty(str));
      // Expects the output to end with a "Name" line that contains the host (case-insensitive),
      // followed by the address line, and takes the IPv4 address from that last line.
      if (splitOutput.Count > 2 && splitOutput[splitOutput.Count - 2].StartsWith("Name", StringComparison.OrdinalIgnoreCase) && splitOutput[splitOutput.Count - 2].ToLower(CultureInfo.InvariantCulture).Contains(host.ToLower(CultureInfo.InvariantCulture)))
      {
        string ip = Regex.Match(splitOutput[splitOutput.Count - 1], @"(?<ip>([0-9]{1,3}\.*){4})", RegexOptions.CultureInvariant).Value;
        if (!String.IsNullOrEmpty(ip))
          return GetMacByIp(ip);
        else
          return null;
      }
      else return null;
    }

    public struct MacIpPair
    {
      public string MacAddress;
      public string IpAddress;
    }

    /// <summary>
    /// Returns one pair for each match of an IPv4 address followed by whitespace and six two-digit
    /// hex groups. The MAC keeps arp's own hyphens and letter case, and the list is empty when
    /// nothing matches.
    /// </summary>
    public List<MacIpPair> GetAllMacAddressesAndIppairs()
    {
      Cursor = Cursors.WaitCursor;
      List<MacIpPair> list = new List<MacIpPair>();
      Process pProcess = new Process();
      pProcess.StartInfo.FileName = "arp";
      pProcess.StartInfo.Arguments = "-a ";
      pProcess.StartInfo.UseShellExecute = false;
      pProcess.StartInfo.RedirectStandardOutput = true;
      pProcess.StartInfo.CreateNoWindow = true;
      pProcess.Start();
      // Output is read only after a wait of up to 1.5 seconds.
      pProcess.WaitForExit(1500);
      Cursor = Cursors.Default;
      string strOutput = pProcess.StandardOutput.ReadToEnd();
      string regexIpv4Address = @"(?<ip>([0-9]{1,3}\.?){4})";
      string regexMacAddress = @"(?<mac>([a-f0-9]{2}-?){6})";
      string pattern = regexIpv4Address + @"\s*" + regexMacAddress;
      Regex regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
      foreach (Match m in regex.Matches(strOutput))
      {
        list.Add(new MacIpPair {
          MacAddress = m.Groups["mac"].Value,
          IpAddress = m.Groups["ip"].Value
        });
      }
      pProcess.Close();
      return list;
    }

    private void LCCustomMacAddress_Load(object sender, EventArgs e)
    {
      Text = LangStuff.GetText(261);
      custMacCapLbl.Text = LangStuff.GetText(262);
      ipAddressCapLbl.Text = LangStuff.GetText(263);
      macAddressCapLbl.Text = LangStuff.GetText(264);
      custMacAddressLbl.Text = LangStuff.GetText(265);
      getMacAddressBtn.Text = LangStuff.GetText(266);
      saveMacAddressBtn.Text = LangStuff.GetText(267);
      cancelMacAddressBtn.Text = LangStuff.GetText(1);
      // Save stays disabled until a lookup succeeds.
      saveMacAddressBtn.Enabled = false;
      foreach (Control c in CustomButtonColor.GetAll(this, typeof(Button)))
      {
        // Every button is recoloured except any control named "button1".
        if (!(c.Name.Equals("button1")))
        {
          CustomButtonColor.ChangeButtonColor((Button)c);
        }
      }
    }

    private void SaveMacAddressBtn_Click(object sender, EventArgs e)
    {
      if (!String.IsNullOrEmpty(custMacAddressLbl.Text) && !(custMacAddressLbl.Text.Contains(LangStuff.GetText(265))))
      {
        string macAddress = custMacAddressLbl.Text.Replace("-", "");
        macAddress = "0x" + macAddress;
        // A null result means the MAC is valid; anything else is an error text, which is shown to
        // the user.
        if (LicenseServer.CheckIfMacAddressIsValid(macAddress) != null)
        {
          MessageBox.Show(LicenseServer.CheckIfMacAddressIsValid(macAddress), LangStuff.GetText(44), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
          custMacAddress = macAddress;
          // Stores the text box as it is now, which is the address that was looked up, because any
          // edit after a lookup disables Save.
          custMacIPAddress = ipAddressTxtBox.Text;
          closedBySaveButton = true;
          macSelectedManually = true;
          Close();
        }
      }
    }

    private void IpAddressTxtBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Pressing Enter in the text box runs the same lookup as the Get button.
      if (e.KeyChar == Convert.ToChar(Keys.Return, CultureInfo.InvariantCulture))
      {
        GetMacAddressBtn_Click(this, e);
      }
    }

    private void IpAddressTxtBox_TextChanged(object sender, EventArgs e)
    {
      // Any edit clears the earlier result so a MAC found for a different address cannot be saved.
      custMacAddressLbl.BackColor = Color.White;
      custMacAddressLbl.Text = LangStuff.GetText(265);
      saveMacAddressBtn.Enabled = false;
    }

    private void cancelMacAddressBtn_Click(object sender, EventArgs e)
    {
      // Clears both flags so the caller sees that no MAC was chosen.
      closedBySaveButton = false;
      macSelectedManually = false;
      Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region InitializeComponent
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LCCustomMacAddress));
      this.custMacCapLbl = new System.Windows.Forms.Label();
      this.ipAddressCapLbl = new System.Windows.Forms.Label();
      this.ipAddressTxtBox = new System.Windows.Forms.TextBox();
      this.macAddressCapLbl = new System.Windows.Forms.Label();
      this.custMacAddressLbl = new System.Windows.Forms.Label();
      this.saveMacAddressBtn = new System.Windows.Forms.Button();
      this.getMacAddressBtn = new System.Windows.Forms.Button();
      this.cancelMacAddressBtn = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // custMacCapLbl
      // 
      this.custMacCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
      this.custMacCapLbl.Location = new System.Drawing.Point(1, 25);
      this.custMacCapLbl.Name = "custMacCapLbl";
      this.custMacCapLbl.Size = new System.Drawing.Size(550, 66);
      this.custMacCapLbl.TabIndex = 22;
      this.custMacCapLbl.Text = "custMacCapLbl";
      this.custMacCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ipAddressCapLbl
      // 
      this.ipAddressCapLbl.AutoSize = true;
      this.ipAddressCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
      this.ipAddressCapLbl.Location = new System.Drawing.Point(100, 141);
      this.ipAddressCapLbl.Name = "ipAddressCapLbl";
      this.ipAddressCapLbl.Size = new System.Drawing.Size(128, 18);
      this.ipAddressCapLbl.TabIndex = 23;
      this.ipAddressCapLbl.Text = "ipAddressCapLbl";
      // 
      // ipAddressTxtBox
      // 
      this.ipAddressTxtBox.Font = new System.Drawing.Font("Verdana", 11F);
      this.ipAddressTxtBox.Location = new System.Drawing.Point(298, 138);
      this.ipAddressTxtBox.Name = "ipAddressTxtBox";
      this.ipAddressTxtBox.Size = new System.Drawing.Size(170, 25);
      this.ipAddressTxtBox.TabIndex = 24;
      this.ipAddressTxtBox.TextChanged += new System.EventHandler(this.IpAddressTxtBox_TextChanged);
      this.ipAddressTxtBox.KeyPress += new KeyPressEventHandler(this.IpAddressTxtBox_KeyPress);
      // 
      // macAddressCapLbl
      // 
      this.macAddressCapLbl.AutoSize = true;
      this.macAddressCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
      this.macAddressCapLbl.Location = new System.Drawing.Point(100, 186);
      this.macAddressCapLbl.Name = "macAddressCapLbl";
      this.macAddressCapLbl.Size = new System.Drawing.Size(148, 18);
      this.macAddressCapLbl.TabIndex = 25;
      this.macAddressCapLbl.Text = "macAddressCapLbl";
      // 
      // custMacAddressLbl
      // 
      this.custMacAddressLbl.AutoSize = true;
      this.custMacAddressLbl.Font = new System.Drawing.Font("Verdana", 11F);
      this.custMacAddressLbl.Location = new System.Drawing.Point(298, 186);
      this.custMacAddressLbl.Name = "custMacAddressLbl";
      this.custMacAddressLbl.Size = new System.Drawing.Size(148, 18);
      this.custMacAddressLbl.TabIndex = 26;
      this.custMacAddressLbl.Text = "custMacAddressLbl";
      // 
      // saveMacAddressBtn
      // 
      this.saveMacAddressBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.saveMacAddressBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.saveMacAddressBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
      this.saveMacAddressBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
      this.saveMacAddressBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.saveMacAddressBtn.Location = new System.Drawing.Point(349, 300);
      this.saveMacAddressBtn.Name = "saveMacAddressBtn";
      this.saveMacAddressBtn.Size = new System.Drawing.Size(169, 42);
      this.saveMacAddressBtn.TabIndex = 27;
      this.saveMacAddressBtn.Text = "saveMacAddressBtn";
      this.saveMacAddressBtn.UseVisualStyleBackColor = true;
      this.saveMacAddressBtn.Click += new System.EventHandler(this.SaveMacAddressBtn_Click);
      // 
      // getMacAddressBtn
      // 
      this.getMacAddressBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.getMacAddressBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.getMacAddressBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
      this.getMacAddressBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
      this.getMacAddressBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.getMacAddressBtn.Location = new System.Drawing.Point(199, 230);
      this.getMacAddressBtn.Name = "getMacAddressBtn";
      this.getMacAddressBtn.Size = new System.Drawing.Size(169, 42);
      this.getMacAddressBtn.TabIndex = 28;
      this.getMacAddressBtn.Text = "getMacAddressBtn";
      this.getMacAddressBtn.UseVisualStyleBackColor = true;
      this.getMacAddressBtn.Click += new System.EventHandler(this.GetMacAddressBtn_Click);
      // 
      // cancelMacAddressBtn
      // 
      this.cancelMacAddressBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.cancelMacAddressBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.cancelMacAddressBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
      this.cancelMacAddressBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
      this.cancelMacAddressBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.cancelMacAddressBtn.Location = new System.Drawing.Point(49, 300);
      this.cancelMacAddressBtn.Name = "cancelMacAddressBtn";
      this.cancelMacAddressBtn.Size = new System.Drawing.Size(169, 42);
      this.cancelMacAddressBtn.TabIndex = 29;
      this.cancelMacAddressBtn.Text = "cancelMacAddressBtn";
      this.cancelMacAddressBtn.UseVisualStyleBackColor = true;
      this.cancelMacAddressBtn.Click += new System.EventHandler(this.cancelMacAddressBtn_Click);
      // 
      // LCCustomMacAddress
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.ClientSize = new System.Drawing.Size(552, 361);
      this.Controls.Add(this.cancelMacAddressBtn);
      this.Controls.Add(this.getMacAddressBtn);
      this.Controls.Add(this.saveMacAddressBtn);
      this.Controls.Add(this.custMacAddressLbl);
      this.Controls.Add(this.macAddressCapLbl);
      this.Controls.Add(this.ipAddressTxtBox);
      this.Controls.Add(this.ipAddressCapLbl);
      this.Controls.Add(this.custMacCapLbl);
      this.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "LCCustomMacAddress";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "LCCustomMacAddress";
      this.Load += new System.EventHandler(this.LCCustomMacAddress_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
