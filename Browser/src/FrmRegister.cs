/*
 * Registration dialog. On load it shows this machine's code as uppercase hex, and on Register it
 * checks the typed code against a fixed key through RegisterUtil, raising RegSuccessed on success.
 * Cancel ends the whole application, not just the dialog.
 */
using Browser.Event;
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using RegUtil;

namespace Browser
{
    public partial class FrmRegister : Form
    {

        private readonly static string key = "REGISTRATION_KEY_PLACEHOLDER";

        public FrmRegister()
        {
            InitializeComponent();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void BtnRegister_Click(object sender, EventArgs e)
        {
            // Surrounding whitespace is trimmed, so a code pasted with line breaks still
            // validates.
            string regCode = RichTxtRegCode.Text.Trim();

            if (string.IsNullOrEmpty(regCode))
            {
                MessageBox.Show("请输入注册码!", "提示");
                return;
            }

            bool isReg = RegisterUtil.Register(key, regCode);

            if (isReg)
            {
                MessageBox.Show("注册成功，点击确定将进入主界面.", "提示");
                // The form does not close itself here; closing or hiding it is left to
                // RegSuccessed handlers.
                OnRegSuccessed(new RegEventArgs(regCode));

            }
            else
            {
                MessageBox.Show("注册码无效!", "提示");
            }
        }

        internal event EventHandler<RegEventArgs> RegSuccessed;

        private void OnRegSuccessed(RegEventArgs e)
        {
            if (null != RegSuccessed)
            {
                this.RegSuccessed(this, e);
            }
        }

        private void FrmRegister_Load(object sender, EventArgs e)
        {
            // BitConverter gives dash-separated hex of the UTF-8 bytes and Replace removes the
            // dashes; for example, "PC" becomes bytes 50 43, then "50-43", then "5043".
            RichTxtPcCode.Text=BitConverter.ToString(Encoding.UTF8.GetBytes(RegisterUtil.GetPcCode())).Replace("-","");
        }
    }
}
