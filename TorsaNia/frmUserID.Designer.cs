using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TorsaNia
{
    [DesignerGenerated()]
    public partial class frmUserID : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code
        public frmUserID() : base()
        {
            Load += frmUserID_Load;
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            btnLogin.Focus();
        }
        // フォームがコンポーネントの一覧をクリーンアップするために dispose をオーバーライドします。
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Windows フォーム デザイナーで必要です。
        private System.ComponentModel.IContainer components;

        // メモ : 以下のプロシージャは Windows フォーム デザイナーで必要です。
        // Windows フォーム デザイナーを使用して変更できます。  
        // コード エディターでは、変更しないでください。
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserID));
            Label3 = new System.Windows.Forms.Label();
            PictureBox5 = new System.Windows.Forms.PictureBox();
            PictureBox2 = new System.Windows.Forms.PictureBox();
            PictureBox1 = new System.Windows.Forms.PictureBox();
            Label4 = new System.Windows.Forms.Label();
            Label5 = new System.Windows.Forms.Label();
            txtUserID3 = new System.Windows.Forms.TextBox();
            txtUserID2 = new System.Windows.Forms.TextBox();
            btnLogin = new System.Windows.Forms.Button();
            txtUserID1 = new System.Windows.Forms.TextBox();
            Label6 = new System.Windows.Forms.Label();
            PictureBox4 = new System.Windows.Forms.PictureBox();
            Button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)PictureBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox4).BeginInit();
            SuspendLayout();
            // 
            // Label3
            // 
            Label3.AutoSize = true;
            Label3.BackColor = System.Drawing.Color.Black;
            Label3.Font = new System.Drawing.Font("Meiryo UI", 13.0f, System.Drawing.FontStyle.Bold);
            Label3.ForeColor = System.Drawing.Color.White;
            Label3.Location = new System.Drawing.Point(104, 135);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(78, 23);
            Label3.TabIndex = 47;
            Label3.Text = "ユーザID";
            // 
            // PictureBox5
            // 
            PictureBox5.BackColor = System.Drawing.Color.Black;
            PictureBox5.Image = (System.Drawing.Image)resources.GetObject("PictureBox5.Image");
            PictureBox5.ImageLocation = "calsarix_icon2.png";
            PictureBox5.InitialImage = null;
            PictureBox5.Location = new System.Drawing.Point(11, 5);
            PictureBox5.Name = "PictureBox5";
            PictureBox5.Size = new System.Drawing.Size(50, 50);
            PictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox5.TabIndex = 55;
            PictureBox5.TabStop = false;
            PictureBox5.Tag = "2";
            // 
            // PictureBox2
            // 
            PictureBox2.BackColor = System.Drawing.Color.Black;
            PictureBox2.Image = (System.Drawing.Image)resources.GetObject("PictureBox2.Image");
            PictureBox2.ImageLocation = "logo_white_w90.png";
            PictureBox2.InitialImage = null;
            PictureBox2.Location = new System.Drawing.Point(72, 16);
            PictureBox2.Name = "PictureBox2";
            PictureBox2.Size = new System.Drawing.Size(121, 27);
            PictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox2.TabIndex = 52;
            PictureBox2.TabStop = false;
            PictureBox2.Tag = "2";
            // 
            // PictureBox1
            // 
            PictureBox1.BackColor = System.Drawing.Color.Black;
            PictureBox1.ImageLocation = "";
            PictureBox1.InitialImage = null;
            PictureBox1.Location = new System.Drawing.Point(1, 1);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new System.Drawing.Size(524, 56);
            PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox1.TabIndex = 51;
            PictureBox1.TabStop = false;
            // 
            // Label4
            // 
            Label4.AutoSize = true;
            Label4.Font = new System.Drawing.Font("メイリオ", 11.0f);
            Label4.Location = new System.Drawing.Point(353, 135);
            Label4.Name = "Label4";
            Label4.Size = new System.Drawing.Size(17, 23);
            Label4.TabIndex = 50;
            Label4.Text = "-";
            // 
            // Label5
            // 
            Label5.AutoSize = true;
            Label5.Font = new System.Drawing.Font("メイリオ", 11.0f);
            Label5.Location = new System.Drawing.Point(273, 135);
            Label5.Name = "Label5";
            Label5.Size = new System.Drawing.Size(17, 23);
            Label5.TabIndex = 49;
            Label5.Text = "-";
            // 
            // txtUserID3
            // 
            txtUserID3.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            txtUserID3.Location = new System.Drawing.Point(370, 131);
            txtUserID3.MaxLength = 4;
            txtUserID3.Name = "txtUserID3";
            txtUserID3.Size = new System.Drawing.Size(60, 32);
            txtUserID3.TabIndex = 41;
            // 
            // txtUserID2
            // 
            txtUserID2.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            txtUserID2.Location = new System.Drawing.Point(290, 131);
            txtUserID2.MaxLength = 4;
            txtUserID2.Name = "txtUserID2";
            txtUserID2.Size = new System.Drawing.Size(60, 32);
            txtUserID2.TabIndex = 40;
            // 
            // btnLogin
            // 
            btnLogin.BackColor = System.Drawing.SystemColors.Control;
            btnLogin.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            btnLogin.Location = new System.Drawing.Point(85, 192);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new System.Drawing.Size(160, 49);
            btnLogin.TabIndex = 44;
            btnLogin.Text = "サインイン";
            btnLogin.UseVisualStyleBackColor = false;
            // 
            // txtUserID1
            // 
            txtUserID1.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            txtUserID1.Location = new System.Drawing.Point(212, 131);
            txtUserID1.MaxLength = 4;
            txtUserID1.Name = "txtUserID1";
            txtUserID1.Size = new System.Drawing.Size(60, 32);
            txtUserID1.TabIndex = 39;
            // 
            // Label6
            // 
            Label6.AutoSize = true;
            Label6.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            Label6.Location = new System.Drawing.Point(143, 88);
            Label6.Name = "Label6";
            Label6.Size = new System.Drawing.Size(228, 24);
            Label6.TabIndex = 46;
            Label6.Text = "ユーザIDを入力してください。";
            // 
            // PictureBox4
            // 
            PictureBox4.BackColor = System.Drawing.Color.Black;
            PictureBox4.ImageLocation = "";
            PictureBox4.InitialImage = null;
            PictureBox4.Location = new System.Drawing.Point(84, 131);
            PictureBox4.Name = "PictureBox4";
            PictureBox4.Size = new System.Drawing.Size(122, 32);
            PictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox4.TabIndex = 53;
            PictureBox4.TabStop = false;
            // 
            // Button1
            // 
            Button1.BackColor = System.Drawing.SystemColors.Control;
            Button1.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            Button1.Location = new System.Drawing.Point(261, 192);
            Button1.Name = "Button1";
            Button1.Size = new System.Drawing.Size(160, 49);
            Button1.TabIndex = 56;
            Button1.Text = "キャンセル";
            Button1.UseVisualStyleBackColor = false;
            // 
            // frmUserID
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(527, 276);
            ControlBox = false;
            Controls.Add(Button1);
            Controls.Add(Label3);
            Controls.Add(PictureBox5);
            Controls.Add(PictureBox2);
            Controls.Add(PictureBox1);
            Controls.Add(Label4);
            Controls.Add(Label5);
            Controls.Add(txtUserID3);
            Controls.Add(txtUserID2);
            Controls.Add(btnLogin);
            Controls.Add(txtUserID1);
            Controls.Add(Label6);
            Controls.Add(PictureBox4);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmUserID";
            Text = "Calsarixサインイン";
            ((System.ComponentModel.ISupportInitialize)PictureBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox4).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual Label Label3 { [MethodImpl(MethodImplOptions.Synchronized)] get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual PictureBox PictureBox5 { [MethodImpl(MethodImplOptions.Synchronized)] get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual PictureBox PictureBox2 { [MethodImpl(MethodImplOptions.Synchronized)] get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual PictureBox PictureBox1 { [MethodImpl(MethodImplOptions.Synchronized)] get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual Label Label4 { [MethodImpl(MethodImplOptions.Synchronized)] get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual Label Label5 { [MethodImpl(MethodImplOptions.Synchronized)] get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        private TextBox _txtUserID3;

        internal virtual TextBox txtUserID3
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _txtUserID3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = txtUserID3_TextChanged_1;
                if (_txtUserID3 is object)
                {
                    _txtUserID3.TextChanged -= handler;
                }

                _txtUserID3 = value;
                if (_txtUserID3 is object)
                {
                    _txtUserID3.TextChanged += handler;
                }
            }
        }

        private TextBox _txtUserID2;

        internal virtual TextBox txtUserID2
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _txtUserID2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = txtUserID2_TextChanged_1;
                if (_txtUserID2 is object)
                {
                    _txtUserID2.TextChanged -= handler;
                }

                _txtUserID2 = value;
                if (_txtUserID2 is object)
                {
                    _txtUserID2.TextChanged += handler;
                }
            }
        }

        private Button _btnLogin;

        internal virtual Button btnLogin
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _btnLogin;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = btnLogin_Click;
                if (_btnLogin is object)
                {
                    _btnLogin.Click -= handler;
                }

                _btnLogin = value;
                if (_btnLogin is object)
                {
                    _btnLogin.Click += handler;
                }
            }
        }

        private TextBox _txtUserID1;

        internal virtual TextBox txtUserID1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _txtUserID1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = txtUserID1_TextChanged_1;
                if (_txtUserID1 is object)
                {
                    _txtUserID1.TextChanged -= handler;
                }

                _txtUserID1 = value;
                if (_txtUserID1 is object)
                {
                    _txtUserID1.TextChanged += handler;
                }
            }
        }

        internal virtual Label Label6 { [MethodImpl(MethodImplOptions.Synchronized)] get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual PictureBox PictureBox4 { [MethodImpl(MethodImplOptions.Synchronized)] get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        private Button _Button1;

        internal virtual Button Button1
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Button1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = Button1_Click;
                if (_Button1 is object)
                {
                    _Button1.Click -= handler;
                }

                _Button1 = value;
                if (_Button1 is object)
                {
                    _Button1.Click += handler;
                }
            }
        }
        #endregion
    }
}
