/*
 * A progress dialog that worker threads can drive while a long operation runs. Each public setter
 * checks whether its target control needs marshalling; if so, it calls `Invoke` with a delegate
 * built in the constructor, and otherwise it updates the control directly. While the form is open,
 * the owning server form's configuration controls are disabled. They are re-enabled when the form
 * closes. The stop button asks for confirmation, with wording chosen by `konf_do`, and raises
 * `StopClicked` only when the user answers Yes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik
{
	public class ProgressForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Read only in `ProgressForm_Load`, so it must be set before the form is shown for the
        /// stop button's visibility to take effect.
        /// </summary>
        public bool visible_button = true;
        /// <summary>
        /// A value of 1 selects the configuration-abort warning in `StopButton_Click`, and any
        /// other value selects the log-reading warning.
        /// </summary>
        public int konf_do = 1;

        private delegate void stringparamdelegate(string str);
        private delegate void intparamdelegate(int param);
        private delegate void voidparamdelegate();
        private delegate void boolparamdelegate(bool param);

        /// <summary>
        /// These delegates are set only by the public constructor, and each is the one passed to
        /// `Invoke` when a call arrives off the UI thread.
        /// </summary>
        private Delegate outerSetLabelText = null;
        private Delegate outerSetMaximumProgress = null;
        private Delegate outerUpdateProgress   = null;
        private Delegate outerResetProgress    = null;
        private Delegate outerElapsedTime = null;
        private Delegate outerRemainingTime = null;
        private Delegate outerStopEnable = null;

        private ServerForm _serverForm = null;

        /// <summary>
        /// Callable from any thread, because `SafeSetText` marshals to the label's thread when
        /// needed.
        /// </summary>
        public string LabelText { set { SafeSetText(value); } }
        public int ProgressMaximum { set { SafeSetMax(value); } }
        public void UpdateProgress() { SafeUpdateProgress(); }
        public void ResetProgress() { SafeResetProgress(); }
        public void SetElapsedTime(int seconds) { SafeSetElapsedTime(seconds); }
        public void SetRemainingTime(int seconds) { SafeSetRemainingTime(seconds); }
		public void SetStopEnable(bool state) { SafeSetStopEnable(state); }

		#region Конструкторы
		private ProgressForm()
		{
			InitializeComponent();
		}
		/// <summary>
		/// `CreateDelegate` binds each delegate to a method of this instance by its name string, so
		/// renaming a target method or changing its signature raises an `ArgumentException` here at
		/// runtime, not at compile time.
		/// </summary>
		public ProgressForm(ServerForm serverForm) : this()
		{
			outerSetLabelText = Delegate.CreateDelegate(typeof(stringparamdelegate), this, "SetLabelText");
            outerSetMaximumProgress = Delegate.CreateDelegate(typeof(intparamdelegate), this, "SetMax");
            outerUpdateProgress = Delegate.CreateDelegate(typeof(voidparamdelegate), this, "innerUpdateProgress");
            outerResetProgress = Delegate.CreateDelegate(typeof(voidparamdelegate), this, "innerResetProgress");
            outerElapsedTime = Delegate.CreateDelegate(typeof(intparamdelegate), this, "innerSetElapsedTime");
            outerRemainingTime = Delegate.CreateDelegate(typeof(intparamdelegate), this, "innerSetRemainingTime");
			outerStopEnable = Delegate.CreateDelegate(typeof(boolparamdelegate), this, "innerSetStopEnable");

			_serverForm = serverForm;
            PelreVikMain.AddUserLogEntry("ProgressForm: Открыта форма индикации прогресса");
        }
		#endregion

		#region Обработчики событий формы

		/// <summary>
		/// Disables the server form's configuration controls for as long as the dialog is open;
		/// `ProgressForm_FormClosing` restores them.
		/// </summary>
		private void ProgressForm_Load(object sender, System.EventArgs e)
		{
            StopButton.Visible = visible_button;
            if (_serverForm != null)
				_serverForm.SetEnabledForConfig(false);            
		}

		private void ProgressForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (_serverForm != null)
				_serverForm.SetEnabledForConfig(true);
		}


		#endregion

		#region Вывод Label
		/// <summary>
		/// `Control.Invoke` is synchronous, so a worker thread calling this blocks until the UI
		/// thread has set the text.
		/// </summary>
		private void SafeSetText(string text)
		{
			if (this.ProgressLabel.InvokeRequired)
			{
				// `Invoke` takes the arguments as an object array; the `String[]` here becomes
				// that array, holding the single text argument.
				this.ProgressLabel.Invoke(outerSetLabelText, new String[] { text });
			}
			else
			{
				SetLabelText(text);
			}
		}

		private void SetLabelText(string str)
		{
			ProgressLabel.Text = str;
		}
		#endregion

		#region Максимальное значение Progress-а
		private void SafeSetMax(int param)
		{
			if (this.ProgressBar.InvokeRequired)
			{
				this.ProgressBar.Invoke(outerSetMaximumProgress, new object[] { param });
			}
			else
			{
				SetMax(param);
			}
		}
		
		/// <summary>
		/// WinForms throws `ArgumentOutOfRangeException` for a negative maximum.
		/// </summary>
		private void SetMax(int param)
		{
			this.ProgressBar.Maximum = param;
		}
		#endregion

		#region Обновление Progress-а
		private void SafeUpdateProgress()
		{
			if (this.ProgressBar.InvokeRequired)
			{
				this.ProgressBar.Invoke(outerUpdateProgress);
			}
			else
			{
				innerUpdateProgress();
			}
		}

		private void innerUpdateProgress()
		{
			// `Increment` clamps at `Maximum`, so calls beyond the set maximum leave the bar full
			// rather than failing.
			this.ProgressBar.Increment(1);
		}
		#endregion

		#region Сброс Progress-а
		private void SafeResetProgress()
        {
            if (this.ProgressBar.InvokeRequired)
            {
                this.ProgressBar.Invoke(outerResetProgress);
            }
            else
            {
                innerResetProgress();
            }
        }

		private void innerResetProgress()
        {
            // Only the value is reset; the maximum from the last `SetMax` call stays in place.
            this.ProgressBar.Value = 0;
        }
		#endregion

		#region Обновление времени Elapsed
        private void SafeSetElapsedTime(int sec)
        {
            if (this.ElapsedTimeLabel.InvokeRequired)
            {
                this.ElapsedTimeLabel.Invoke(outerElapsedTime, new object[] { sec });
            }
            else
            {
                innerSetElapsedTime(sec);
            }
        }

        /// <summary>
        /// Splits the seconds into minutes and seconds, and shows the minutes part only when it is
        /// nonzero. For example, 125 gives "2мин. 5сек.", and 45 gives just "45сек.".
        /// </summary>
        private void innerSetElapsedTime(int sec)
        {
            byte secs = (byte) (sec % 60);
            byte mins = (byte) (sec / 60);

            string result = "Прошло времени: ";
            if(mins > 0) result += mins.ToString() + "мин. ";
            result += secs.ToString() + "сек.";

            this.ElapsedTimeLabel.Text = result;
        }
		#endregion

		#region Обновление времени Remaining
        private void SafeSetRemainingTime(int sec)
        {
            if (this.RemainingTimeLabel.InvokeRequired)
            {
                this.RemainingTimeLabel.Invoke(outerRemainingTime, new object[] { sec });
            }
            else
            {
                innerSetRemainingTime(sec);
            }
        }

        /// <summary>
        /// Uses the same formatting as `innerSetElapsedTime` with int arithmetic. For example, 60
        /// gives "1мин. 0сек.".
        /// </summary>
        private void innerSetRemainingTime(int sec)
        {
			int secs = sec % 60;
			int mins = sec / 60;

			string result = "Всего времени: ";
			if (mins > 0) result += mins.ToString() + "мин. ";
			result += secs.ToString() + "сек.";

			this.RemainingTimeLabel.Text = result;
        }
		#endregion

		#region Активация кнопки отмены
		private void SafeSetStopEnable(bool state)
		{
			if (this.StopButton.InvokeRequired)
			{
				this.StopButton.Invoke(outerStopEnable, new object[] { state });
			}
			else
			{
				innerSetStopEnable(state);
			}
		}

		/// <summary>
		/// Lets the caller block cancellation during phases where it must not be interrupted.
		/// </summary>
		private void innerSetStopEnable(bool state)
		{
			this.StopButton.Enabled = state;
		}
		#endregion


		#region Обработчик кнопки отмены операции
		/// <summary>
		/// Raised on the UI thread after the user confirms. The form does not close itself, so
		/// subscribers handle stopping the operation and closing the dialog.
		/// </summary>
		public event System.EventHandler StopClicked;

		private void StopButton_Click(object sender, System.EventArgs e)
		{
            PelreVikMain.AddUserLogEntry("ProgressForm: Нажата кнопка отмены.");
            // Starts as `No`, so anything other than an explicit Yes counts as declining to
            // cancel.
            DialogResult res = DialogResult.No;
            if (konf_do == 1)
            {
                 res = MessageBox.Show
                     (
                         @"      Конфигурирование не завершено. Оборудование зафиксирует отказ.
Для устранения отказа необходимо будет повторно провести конфигурирование.
                   Вы действительно хотите продолжить?",
                         "Предупреждение",
                         MessageBoxButtons.YesNo
                     );
                
            }
            else
            {
                 res = MessageBox.Show
                     (
                         @" Чтение журналов не завершено 
                   Вы действительно хотите прекратить чтение ?",
                         "Предупреждение",
                         MessageBoxButtons.YesNo
                     );
            }
			if (res == DialogResult.Yes)
			{
				// The null check lets confirmation proceed harmlessly when nobody has subscribed.
				if (StopClicked != null) 
				{
					StopClicked(this, new System.EventArgs());
				}
				PelreVikMain.AddUserLogEntry("ProgressForm: Подтверждение отмены действия.");
			}
			else
			{
				PelreVikMain.AddUserLogEntry("ProgressForm: Отказ от отмены действия.");
			}
		}
		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label ProgressLabel;
		private System.Windows.Forms.ProgressBar ProgressBar;
		private System.Windows.Forms.Button StopButton;
        private System.Windows.Forms.Label ElapsedTimeLabel;
        private System.Windows.Forms.Label RemainingTimeLabel;

		/// <summary>
		/// Disposes the designer container's components when disposing is requested, then lets the
		/// base class release the form itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// `ControlBox` is false, so the user has no window close button and the dialog closes only
		/// when code closes it. `StartPosition` is `CenterParent`, which centres the dialog only
		/// when it is shown with an owner.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.StopButton = new System.Windows.Forms.Button();
            this.ElapsedTimeLabel = new System.Windows.Forms.Label();
            this.RemainingTimeLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Location = new System.Drawing.Point(12, 9);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(147, 13);
            this.ProgressLabel.TabIndex = 1;
            this.ProgressLabel.Text = "Инициализация операции...";
            // 
            // ProgressBar
            // 
            this.ProgressBar.Location = new System.Drawing.Point(12, 25);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(512, 23);
            this.ProgressBar.TabIndex = 0;
            // 
            // StopButton
            // 
            this.StopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.StopButton.Location = new System.Drawing.Point(445, 54);
            this.StopButton.Name = "StopButton";
            this.StopButton.Size = new System.Drawing.Size(75, 23);
            this.StopButton.TabIndex = 2;
            this.StopButton.Text = "Прервать";
            this.StopButton.UseVisualStyleBackColor = true;
            this.StopButton.Click += new System.EventHandler(this.StopButton_Click);
            // 
            // ElapsedTimeLabel
            // 
            this.ElapsedTimeLabel.AutoSize = true;
            this.ElapsedTimeLabel.Location = new System.Drawing.Point(12, 51);
            this.ElapsedTimeLabel.Name = "ElapsedTimeLabel";
            this.ElapsedTimeLabel.Size = new System.Drawing.Size(97, 13);
            this.ElapsedTimeLabel.TabIndex = 3;
            this.ElapsedTimeLabel.Text = "Прошло времени:";
            // 
            // RemainingTimeLabel
            // 
            this.RemainingTimeLabel.AutoSize = true;
            this.RemainingTimeLabel.Location = new System.Drawing.Point(12, 64);
            this.RemainingTimeLabel.Name = "RemainingTimeLabel";
            this.RemainingTimeLabel.Size = new System.Drawing.Size(87, 13);
            this.RemainingTimeLabel.TabIndex = 4;
            this.RemainingTimeLabel.Text = "Всего времени:";
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 85);
            this.ControlBox = false;
            this.Controls.Add(this.RemainingTimeLabel);
            this.Controls.Add(this.ElapsedTimeLabel);
            this.Controls.Add(this.StopButton);
            this.Controls.Add(this.ProgressLabel);
            this.Controls.Add(this.ProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Работа...";
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
