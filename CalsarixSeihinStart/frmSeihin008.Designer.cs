using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace CalsarixSeihinStart
{
    [DesignerGenerated()]
    public partial class frmSeihin008 : System.Windows.Forms.Form
    {

        /// <summary>
        /// The form's own Dispose override releases the designer component container before the
        /// base form is disposed.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // Keeping the base call in finally means the form's window and controls are still
            // released if disposing the container throws.
            try
            {
                // Both conditions are required. Managed objects are released only on an explicit
                // Dispose, and the container is null when the designer adds no non-visual
                // components.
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

        /// <summary>
        /// This stays null unless the designer creates a container. Dispose checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components;

        //メモ : 以下のプロシージャは Windows フォーム デザイナーで必要です。
        //Windows フォーム デザイナーを使用して変更できます。  
        //コード エディターを使って変更しないでください。
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSeihin008));
            Label3 = new System.Windows.Forms.Label();
            Label1 = new System.Windows.Forms.Label();
            PictureBox5 = new System.Windows.Forms.PictureBox();
            PictureBox2 = new System.Windows.Forms.PictureBox();
            PictureBox1 = new System.Windows.Forms.PictureBox();
            Label2 = new System.Windows.Forms.Label();
            lnkLblCalsarix = new System.Windows.Forms.LinkLabel();
            btnOK = new System.Windows.Forms.Button();
            lblKigen = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)PictureBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
            SuspendLayout();
            // 
            // Label3
            // 
            Label3.AutoSize = true;
            Label3.Font = new System.Drawing.Font("Meiryo UI", 14.0f);
            Label3.Location = new System.Drawing.Point(37, 150);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(247, 24);
            Label3.TabIndex = 44;
            Label3.Text = "ライセンス契約を行ってください。";
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Font = new System.Drawing.Font("Meiryo UI", 14.0f);
            Label1.Location = new System.Drawing.Point(36, 118);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(646, 24);
            Label1.TabIndex = 43;
            Label1.Text = "引き続きご利用される場合は、以下のリンクより製品版のお申込みサイトへアクセスし、";
            // 
            // PictureBox5
            // 
            PictureBox5.BackColor = System.Drawing.Color.Black;
            PictureBox5.ImageLocation = "calsarix_icon2.png";
            PictureBox5.InitialImage = null;
            PictureBox5.Location = new System.Drawing.Point(9, 4);
            PictureBox5.Name = "PictureBox5";
            PictureBox5.Size = new System.Drawing.Size(50, 50);
            PictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox5.TabIndex = 42;
            PictureBox5.TabStop = false;
            PictureBox5.Tag = "2";
            // 
            // PictureBox2
            // 
            PictureBox2.BackColor = System.Drawing.Color.Black;
            PictureBox2.ImageLocation = "logo_white_w90.png";
            PictureBox2.InitialImage = null;
            PictureBox2.Location = new System.Drawing.Point(70, 15);
            PictureBox2.Name = "PictureBox2";
            PictureBox2.Size = new System.Drawing.Size(121, 27);
            PictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox2.TabIndex = 41;
            PictureBox2.TabStop = false;
            PictureBox2.Tag = "2";
            // 
            // PictureBox1
            // 
            PictureBox1.BackColor = System.Drawing.Color.Black;
            PictureBox1.ImageLocation = "";
            PictureBox1.InitialImage = null;
            PictureBox1.Location = new System.Drawing.Point(-1, 0);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new System.Drawing.Size(717, 56);
            PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PictureBox1.TabIndex = 40;
            PictureBox1.TabStop = false;
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Font = new System.Drawing.Font("Meiryo UI", 14.0f);
            Label2.Location = new System.Drawing.Point(37, 184);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(521, 24);
            Label2.TabIndex = 39;
            Label2.Text = "この体験版は今後利用できませんので、アンインストールしてください。";
            // 
            // lnkLblCalsarix
            // 
            lnkLblCalsarix.AutoSize = true;
            lnkLblCalsarix.Font = new System.Drawing.Font("Meiryo UI", 14.0f);
            lnkLblCalsarix.Location = new System.Drawing.Point(289, 232);
            lnkLblCalsarix.Name = "lnkLblCalsarix";
            lnkLblCalsarix.Size = new System.Drawing.Size(130, 24);
            lnkLblCalsarix.TabIndex = 38;
            lnkLblCalsarix.TabStop = true;
            lnkLblCalsarix.Text = "製品版はこちら!";
            // 
            // btnOK
            // 
            btnOK.Font = new System.Drawing.Font("Meiryo UI", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(128));
            btnOK.Location = new System.Drawing.Point(262, 275);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(187, 59);
            btnOK.TabIndex = 37;
            btnOK.Text = "終了";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // lblKigen
            // 
            lblKigen.AutoSize = true;
            lblKigen.Font = new System.Drawing.Font("Meiryo UI", 14.0f);
            lblKigen.Location = new System.Drawing.Point(37, 86);
            lblKigen.Name = "lblKigen";
            lblKigen.Size = new System.Drawing.Size(350, 24);
            lblKigen.TabIndex = 36;
            lblKigen.Text = "Calsarix体験版の利用期間が終了しました。\r\n";
            // 
            // frmSeihin008
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.WhiteSmoke;
            ClientSize = new System.Drawing.Size(716, 365);
            Controls.Add(Label3);
            Controls.Add(Label1);
            Controls.Add(PictureBox5);
            Controls.Add(PictureBox2);
            Controls.Add(PictureBox1);
            Controls.Add(Label2);
            Controls.Add(lnkLblCalsarix);
            Controls.Add(btnOK);
            Controls.Add(lblKigen);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSeihin008";
            Text = "Calsarix体験期間終了";
            ((System.ComponentModel.ISupportInitialize)PictureBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label _Label3;

        internal virtual System.Windows.Forms.Label Label3
        {
            get
            {
                return _Label3;
            }

            // Synchronized locks the form instance for the whole setter, so concurrent assignments
            // are applied one at a time.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label3 = value;
            }
        }

        private System.Windows.Forms.Label _Label1;

        internal virtual System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        private System.Windows.Forms.PictureBox _PictureBox5;

        internal virtual System.Windows.Forms.PictureBox PictureBox5
        {
            get
            {
                return _PictureBox5;
            }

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

        private System.Windows.Forms.Label _Label2;

        internal virtual System.Windows.Forms.Label Label2
        {
            get
            {
                return _Label2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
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
                // Every control here is created through its property, so this setter is where
                // LinkClicked is attached. Assigning _lnkLblCalsarix directly would skip it.
                System.Windows.Forms.LinkLabelLinkClickedEventHandler value_LinkClicked = this.lnkLblCalsarix_LinkClicked;
                if (_lnkLblCalsarix is not null)
                {
                    // The handler is removed from the old control before the field changes.
                    // Otherwise the replaced control would still call into this form.
                    _lnkLblCalsarix.LinkClicked -= value_LinkClicked;
                }

                // The handler is attached only after the field holds the new control, and only
                // when it is not null.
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
                // Same rewiring for the button. Its handler ends the process.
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
