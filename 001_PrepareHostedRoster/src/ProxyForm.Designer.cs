namespace PrepareHostedRoster
{
    partial class ProxyForm
    {
        private System.Windows.Forms.RadioButton rbUseDefault;
        private System.Windows.Forms.RadioButton rbUseProxy;
        private System.Windows.Forms.CheckBox chkUseProxy;
        private System.Windows.Forms.Label lblProxyServer;
        private System.Windows.Forms.TextBox txtProxyServer;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.TextBox txtProxyPort;
        private System.Windows.Forms.CheckBox chkUseCred;
        private System.Windows.Forms.Label lblProxyUser;
        private System.Windows.Forms.TextBox txtProxyUser;
        private System.Windows.Forms.Label lblProxyPass;
        private System.Windows.Forms.TextBox txtProxyPass;
        private System.Windows.Forms.Label lblProxyDomain;
        private System.Windows.Forms.TextBox txtProxyDomain;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rbUseDefault = new System.Windows.Forms.RadioButton();
            this.rbUseProxy = new System.Windows.Forms.RadioButton();
            this.chkUseProxy = new System.Windows.Forms.CheckBox();
            this.lblProxyServer = new System.Windows.Forms.Label();
            this.txtProxyServer = new System.Windows.Forms.TextBox();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.txtProxyPort = new System.Windows.Forms.TextBox();
            this.chkUseCred = new System.Windows.Forms.CheckBox();
            this.lblProxyUser = new System.Windows.Forms.Label();
            this.txtProxyUser = new System.Windows.Forms.TextBox();
            this.lblProxyPass = new System.Windows.Forms.Label();
            this.txtProxyPass = new System.Windows.Forms.TextBox();
            this.lblProxyDomain = new System.Windows.Forms.Label();
            this.txtProxyDomain = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // rbUseDefault
            //
            this.rbUseDefault.AutoSize = true;
            this.rbUseDefault.Location = new System.Drawing.Point(12, 12);
            this.rbUseDefault.Name = "rbUseDefault";
            this.rbUseDefault.Size = new System.Drawing.Size(260, 20);
            this.rbUseDefault.TabIndex = 0;
            this.rbUseDefault.Text = "Use the system default proxy";
            //
            // rbUseProxy
            //
            this.rbUseProxy.AutoSize = true;
            this.rbUseProxy.Location = new System.Drawing.Point(12, 36);
            this.rbUseProxy.Name = "rbUseProxy";
            this.rbUseProxy.Size = new System.Drawing.Size(260, 20);
            this.rbUseProxy.TabIndex = 1;
            this.rbUseProxy.Text = "Use these settings";
            //
            // chkUseProxy
            //
            this.chkUseProxy.AutoSize = true;
            this.chkUseProxy.Location = new System.Drawing.Point(30, 60);
            this.chkUseProxy.Name = "chkUseProxy";
            this.chkUseProxy.Size = new System.Drawing.Size(260, 20);
            this.chkUseProxy.TabIndex = 2;
            this.chkUseProxy.Text = "Connect through a proxy server";
            //
            // lblProxyServer
            //
            this.lblProxyServer.AutoSize = true;
            this.lblProxyServer.Location = new System.Drawing.Point(30, 88);
            this.lblProxyServer.Name = "lblProxyServer";
            this.lblProxyServer.Size = new System.Drawing.Size(70, 13);
            this.lblProxyServer.TabIndex = 3;
            this.lblProxyServer.Text = "Server:";
            //
            // txtProxyServer
            //
            this.txtProxyServer.Location = new System.Drawing.Point(110, 85);
            this.txtProxyServer.Name = "txtProxyServer";
            this.txtProxyServer.Size = new System.Drawing.Size(170, 20);
            this.txtProxyServer.TabIndex = 4;
            //
            // lblProxyPort
            //
            this.lblProxyPort.AutoSize = true;
            this.lblProxyPort.Location = new System.Drawing.Point(30, 114);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(70, 13);
            this.lblProxyPort.TabIndex = 5;
            this.lblProxyPort.Text = "Port:";
            //
            // txtProxyPort
            //
            this.txtProxyPort.Location = new System.Drawing.Point(110, 111);
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.Size = new System.Drawing.Size(60, 20);
            this.txtProxyPort.TabIndex = 6;
            //
            // chkUseCred
            //
            this.chkUseCred.AutoSize = true;
            this.chkUseCred.Location = new System.Drawing.Point(30, 137);
            this.chkUseCred.Name = "chkUseCred";
            this.chkUseCred.Size = new System.Drawing.Size(260, 20);
            this.chkUseCred.TabIndex = 7;
            this.chkUseCred.Text = "The proxy needs credentials";
            //
            // lblProxyUser
            //
            this.lblProxyUser.AutoSize = true;
            this.lblProxyUser.Location = new System.Drawing.Point(30, 165);
            this.lblProxyUser.Name = "lblProxyUser";
            this.lblProxyUser.Size = new System.Drawing.Size(70, 13);
            this.lblProxyUser.TabIndex = 8;
            this.lblProxyUser.Text = "Username:";
            //
            // txtProxyUser
            //
            this.txtProxyUser.Location = new System.Drawing.Point(110, 162);
            this.txtProxyUser.Name = "txtProxyUser";
            this.txtProxyUser.Size = new System.Drawing.Size(170, 20);
            this.txtProxyUser.TabIndex = 9;
            //
            // lblProxyPass
            //
            this.lblProxyPass.AutoSize = true;
            this.lblProxyPass.Location = new System.Drawing.Point(30, 191);
            this.lblProxyPass.Name = "lblProxyPass";
            this.lblProxyPass.Size = new System.Drawing.Size(70, 13);
            this.lblProxyPass.TabIndex = 10;
            this.lblProxyPass.Text = "Password:";
            //
            // txtProxyPass
            //
            this.txtProxyPass.Location = new System.Drawing.Point(110, 188);
            this.txtProxyPass.Name = "txtProxyPass";
            this.txtProxyPass.Size = new System.Drawing.Size(170, 20);
            this.txtProxyPass.TabIndex = 11;
            this.txtProxyPass.PasswordChar = '*';
            //
            // lblProxyDomain
            //
            this.lblProxyDomain.AutoSize = true;
            this.lblProxyDomain.Location = new System.Drawing.Point(30, 217);
            this.lblProxyDomain.Name = "lblProxyDomain";
            this.lblProxyDomain.Size = new System.Drawing.Size(70, 13);
            this.lblProxyDomain.TabIndex = 12;
            this.lblProxyDomain.Text = "Domain:";
            //
            // txtProxyDomain
            //
            this.txtProxyDomain.Location = new System.Drawing.Point(110, 214);
            this.txtProxyDomain.Name = "txtProxyDomain";
            this.txtProxyDomain.Size = new System.Drawing.Size(170, 20);
            this.txtProxyDomain.TabIndex = 13;
            //
            // btnSave
            //
            this.btnSave.Location = new System.Drawing.Point(124, 248);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 14;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            //
            // btnCancel
            //
            this.btnCancel.Location = new System.Drawing.Point(205, 248);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // ProxyForm
            //
            this.AcceptButton = this.btnSave;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 283);
            this.Controls.Add(this.rbUseDefault);
            this.Controls.Add(this.rbUseProxy);
            this.Controls.Add(this.chkUseProxy);
            this.Controls.Add(this.lblProxyServer);
            this.Controls.Add(this.txtProxyServer);
            this.Controls.Add(this.lblProxyPort);
            this.Controls.Add(this.txtProxyPort);
            this.Controls.Add(this.chkUseCred);
            this.Controls.Add(this.lblProxyUser);
            this.Controls.Add(this.txtProxyUser);
            this.Controls.Add(this.lblProxyPass);
            this.Controls.Add(this.txtProxyPass);
            this.Controls.Add(this.lblProxyDomain);
            this.Controls.Add(this.txtProxyDomain);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProxyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Proxy Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
