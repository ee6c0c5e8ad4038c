/*
 * Loads the proxy settings from organization variables into the dialog and writes all of them back
 * when Save is clicked; Cancel closes the dialog without writing anything.
 */
using System;
using System.Windows.Forms;
using DormeVik.Management;

namespace PrepareHostedRoster
{
    /// <summary>
    /// Proxy settings: the values ConfigurationManager.DefaultProxy reads for every call to the
    /// hosted server.
    /// </summary>
    public partial class ProxyForm : Form
    {
        public ProxyForm()
        {
            InitializeComponent();
            // bool.Parse accepts only True or False in any casing, so any other stored value
            // throws and the dialog does not open.
            rbUseDefault.Checked = bool.Parse(ConfigurationManager.GetOrganizationVariable("ProxyUseDefault", "True"));
            // Only one flag is stored, so the second radio button is its inverse and exactly one
            // of the two starts checked.
            rbUseProxy.Checked = !rbUseDefault.Checked;
            chkUseProxy.Checked = bool.Parse(ConfigurationManager.GetOrganizationVariable("ProxyUseProxy", "False"));
            txtProxyServer.Text = ConfigurationManager.GetOrganizationVariable("ProxyServer");
            txtProxyPort.Text = ConfigurationManager.GetOrganizationVariable("ProxyPort", "80");
            chkUseCred.Checked = bool.Parse(ConfigurationManager.GetOrganizationVariable("ProxyUseCred", "False"));
            txtProxyUser.Text = ConfigurationManager.GetOrganizationVariable("ProxyUser");
            txtProxyPass.Text = ConfigurationManager.GetOrganizationVariable("ProxyPass");
            txtProxyDomain.Text = ConfigurationManager.GetOrganizationVariable("ProxyDomain");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // bool.ToString writes True or False, which the constructor's bool.Parse reads back;
            // text fields are trimmed, so surrounding spaces are never saved.
            ConfigurationManager.SetOrganizationVariable("ProxyUseDefault", rbUseDefault.Checked.ToString());
            ConfigurationManager.SetOrganizationVariable("ProxyUseProxy", chkUseProxy.Checked.ToString());
            ConfigurationManager.SetOrganizationVariable("ProxyServer", txtProxyServer.Text.Trim());
            ConfigurationManager.SetOrganizationVariable("ProxyPort", txtProxyPort.Text.Trim());
            ConfigurationManager.SetOrganizationVariable("ProxyUseCred", chkUseCred.Checked.ToString());
            ConfigurationManager.SetOrganizationVariable("ProxyUser", txtProxyUser.Text.Trim());
            ConfigurationManager.SetOrganizationVariable("ProxyPass", txtProxyPass.Text.Trim());
            ConfigurationManager.SetOrganizationVariable("ProxyDomain", txtProxyDomain.Text.Trim());
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // No variable is written, so they keep their earlier values.
            Close();
        }
    }
}
