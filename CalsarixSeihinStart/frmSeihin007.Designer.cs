using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace CalsarixSeihinStart
{
    [DesignerGenerated()]
    public partial class frmSeihin007 : System.Windows.Forms.Form
    {

        //フォームがコンポーネントの一覧をクリーンアップするために dispose をオーバーライドします。
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The base call sits in finally so the form's own resources are released even if
            // disposing the component container throws.
            try
            {
                // The container exists only when the designer adds non-visual components, so
                // Dispose must also work when it is null.
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //Windows フォーム デザイナーで必要です。
        private System.ComponentModel.IContainer components;

        //メモ : 以下のプロシージャは Windows フォーム デザイナーで必要です。
        //Windows フォーム デザイナーを使用して変更できます。  
        //コード エディターを使って変更しないでください。
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSeihin007));
            _PictureBox5 = new System.Windows.Forms.PictureBox();
            _PictureBox2 = new System.Windows.Forms.PictureBox();
            _PictureBox1 = new System.Windows.Forms.PictureBox();
            _Label3 = new System.Windows.Forms.Label();
            lnkLblCalsarix = new System.Windows.Forms.LinkLabel();
            btnOK = new System.Windows.Forms.Button();
            _lblKigen = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)PictureBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
            SuspendLayout();
            // 
            // PictureBox5
            // 
            PictureBox5.BackColor = System.Drawing.Color.Black;
            PictureBox5.ErrorImage = null;
            PictureBox5.ImageLocation = "calsarix_icon2.png";
            PictureBox5.InitialImage = null;
            PictureBox5.Location = new System.Drawing.Point(10, 4);
            PictureBox5.Name = "PictureBox5";
            PictureBox5.Size = new System.Drawing.Size(50, 50);
            PictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox5.TabIndex = 43;
            PictureBox5.TabStop = false;
            PictureBox5.Tag = "2";
            // 
            // PictureBox2
            // 
            PictureBox2.BackColor = System.Drawing.Color.Black;
            PictureBox2.ImageLocation = "logo_white_w90.png";
            PictureBox2.InitialImage = null;
            PictureBox2.Location = new System.Drawing.Point(71, 15);
            PictureBox2.Name = "PictureBox2";
            PictureBox2.Size = new System.Drawing.Size(121, 27);
            PictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox2.TabIndex = 42;
            PictureBox2.TabStop = false;
            PictureBox2.Tag = "2";
            // 
            // PictureBox1
            // 
            PictureBox1.BackColor = System.Drawing.Color.Black;
            PictureBox1.ImageLocation = "";
            PictureBox1.InitialImage = null;
            PictureBox1.Location = new System.Drawing.Point(0, 0);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new System.Drawing.Size(595, 56);
            PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox1.TabIndex = 41;
            PictureBox1.TabStop = false;
            // 
            // Label3
            // 
            _Label3.AutoSize = true;
            _Label3.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(128));
            _Label3.Location = new System.Drawing.Point(34, 114);
            _Label3.Name = "Label3";
            _Label3.Size = new System.Drawing.Size(511, 24);
            _Label3.TabIndex = 40;
            _Label3.Text = "（体験版は間取図の保存・印刷等の機能が制限されています。）";
            _Label3.Visible = false;
            // 
            // lnkLblCalsarix
            // 
            _lnkLblCalsarix.AutoSize = true;
            _lnkLblCalsarix.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(128));
            _lnkLblCalsarix.Location = new System.Drawing.Point(223, 156);
            _lnkLblCalsarix.Name = "lnkLblCalsarix";
            _lnkLblCalsarix.Size = new System.Drawing.Size(130, 24);
            _lnkLblCalsarix.TabIndex = 39;
            _lnkLblCalsarix.TabStop = true;
            _lnkLblCalsarix.Text = "製品版はこちら!";
            // 
            // btnOK
            // 
            _btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            _btnOK.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(128));
            _btnOK.Location = new System.Drawing.Point(193, 209);
            _btnOK.Name = "btnOK";
            _btnOK.Size = new System.Drawing.Size(187, 56);
            _btnOK.TabIndex = 38;
            _btnOK.Text = "OK";
            _btnOK.UseVisualStyleBackColor = true;
            // 
            // lblKigen
            // 
            _lblKigen.AutoSize = true;
            _lblKigen.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(128));
            _lblKigen.Location = new System.Drawing.Point(49, 98);
            _lblKigen.Name = "lblKigen";
            _lblKigen.Size = new System.Drawing.Size(457, 24);
            _lblKigen.TabIndex = 37;
            _lblKigen.Text = "Calsarix体験版は　2017/7/31 までご利用いただけます。";
            // 
            // frmSeihin007
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.WhiteSmoke;
            ClientSize = new System.Drawing.Size(579, 299);
            Controls.Add(PictureBox5);
            Controls.Add(PictureBox2);
            Controls.Add(PictureBox1);
            Controls.Add(_Label3);
            Controls.Add(_lnkLblCalsarix);
            Controls.Add(_btnOK);
            Controls.Add(_lblKigen);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSeihin007";
            Text = "Calsarix体験版";
            ((System.ComponentModel.ISupportInitialize)PictureBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.PictureBox _PictureBox5;

        internal virtual System.Windows.Forms.PictureBox PictureBox5
        {
            get
            {
                return _PictureBox5;
            }

            // Synchronized makes the setter lock on the form instance while it runs.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PictureBox5 = value;
            }
        }

        private System.Windows.Forms.PictureBox _PictureBox2;

        internal virtual System.Windows.Forms.PictureBox PictureBox2
        {
            get
            {
                return _PictureBox2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PictureBox2 = value;
            }
        }

        private System.Windows.Forms.PictureBox _PictureBox1;

        internal virtual System.Windows.Forms.PictureBox PictureBox1
        {
            get
            {
                return _PictureBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PictureBox1 = value;
            }
        }

        private System.Windows.Forms.Label _Label3;

        internal virtual System.Windows.Forms.Label Label3
        {
            get
            {
                return _Label3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label3 = value;
            }
        }

        private System.Windows.Forms.LinkLabel _lnkLblCalsarix;

        internal virtual System.Windows.Forms.LinkLabel lnkLblCalsarix
        {
            get
            {
                return _lnkLblCalsarix;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // InitializeComponent assigns lnkLblCalsarix through this property, not the backing
                // field, so this setter is what attaches the click handler. Setting _lnkLblCalsarix
                // directly would leave the link with no handler.
                System.Windows.Forms.LinkLabelLinkClickedEventHandler value_LinkClicked = this.lnkLblCalsarix_LinkClicked;
                if (_lnkLblCalsarix is not null)
                {
                    // A fresh delegate for the same method and target compares equal, so this
                    // detaches the handler from the old control.
                    _lnkLblCalsarix.LinkClicked -= value_LinkClicked;
                }

                _lnkLblCalsarix = value;
                if (_lnkLblCalsarix is not null)
                {
                    _lnkLblCalsarix.LinkClicked += value_LinkClicked;
                }
            }
        }

        private System.Windows.Forms.Button _btnOK;

        internal virtual System.Windows.Forms.Button btnOK
        {
            get
            {
                return _btnOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The button is also created through its property, so its Click handler is
                // attached here.
                System.EventHandler value_Click = this.btnOK_Click;
                if (_btnOK is not null)
                {
                    _btnOK.Click -= value_Click;
                }

                _btnOK = value;
                if (_btnOK is not null)
                {
                    _btnOK.Click += value_Click;
                }
            }
        }

        private System.Windows.Forms.Label _lblKigen;

        internal virtual System.Windows.Forms.Label lblKigen
        {
            get
            {
                return _lblKigen;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblKigen = value;
            }
        }
    }
}
