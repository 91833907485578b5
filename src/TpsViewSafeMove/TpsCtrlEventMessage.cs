/*
 * A bordered panel that shows one event-log message: a type icon, a combined message number, a
 * timestamp, a title, and a text body built from sections parsed out of the message's XML body.
 * Setting EventMessage fills all child controls at once, using GetErrorBodyDetails to split the
 * body into four sections that are joined under localized headings. The previous and next buttons
 * only raise ShowPrevEventClicked and ShowNextEventClicked, so moving through the log is left to
 * subscribers, who can also enable or disable those buttons through NextButton and PrevButton. The
 * close button hides the control rather than disposing it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

using Button = DRAVEVIO.Robotics.Tps.Windows.Forms.Button;
using PictureBox = DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox;
using TextBox = DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox;

namespace TpsViewSafeMove
{
	/// <summary>
	/// TpsCtrlEventMessage is a control used to present detailed information 
	/// about an error message.
	/// 
	/// EventMessage informs the control that the specific message should
	/// be visualized.
	/// 
	/// NextButton and PrevButton are used to enable/dissable the control
	/// buttons that is used to pass as message to the next or previous 
	/// message.
	/// 
	/// ShowPrevEventClicked and ShowNextEventClicked are events that
	/// is fired when these buttons are pressed.
	/// 
	/// Required resources for this control:
	/// TXT_EVTLOG_EVENTMESSAGE
	/// TXT_EVTLOG_DESCRIPTION
	/// TXT_EVTLOG_CONSEQUENCES
	/// TXT_EVTLOG_CAUSES
	/// TXT_EVTLOG_ACTION
	/// </summary>
	public class TpsCtrlEventMessage : TpsControl
	{

		#region Members

		private System.ComponentModel.IContainer components = null;

		// Child controls
		private TpsLabel lblMessageNumber;
		private TpsLabel lblMessageDate;
		private TpsLabel lblMessageTitle;
		private PictureBox picMessageType;
		private TextBox txtMessageText;
		private Button cmdPrevious;
		private Button cmdNext;
		private Button cmdClose;

		/// <summary>
		/// Event will be raised when the user wants to see the previous message
		/// in the event log.
		/// </summary>
		public event EventHandler ShowPrevEventClicked;

		/// <summary>
		/// Event will be raised when the user wants to see the next message
		/// in the event log
		/// </summary>
		public event EventHandler ShowNextEventClicked;

		#endregion

		#region Constructor

		public TpsCtrlEventMessage()
		{
			try
			{
				InitializeComponent();

				// Must run after InitializeComponent, which creates the labels; it also replaces
				// the designer placeholder texts with empty ones.
				ClearMessage();

			} catch(Exception exp)
			{
				ExceptionHandler.ReThrowException(this, "TpsCtrlEventMessage", exp);
			}
		}

		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			// The guard skips a second disposal, and the finally block still runs base.Dispose if
			// disposing the components throws.
			if (!this.IsDisposed)
			{
				try
				{
					if (disposing)
					{
						if (components != null)
						{
							components.Dispose();
						}
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		#endregion

		#region Paint

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				base.OnPaint(e);

				using (Pen borderPen = new Pen(Color.Black))
				{
					// The width and height are reduced by one because DrawRectangle draws one
					// pixel past the given size, so a 640x250 control gets a 639x249 rectangle
					// that stays inside pixels 0 to 639 and 0 to 249.
					Rectangle r = new Rectangle(0, 0, this.Size.Width - 1, this.Size.Height - 1);
					e.Graphics.DrawRectangle(borderPen, r);
				}
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this, "OnPaint", exp);
			}
		}

		#endregion

		#region Event Raisers

		protected virtual void OnShowPrevEventClicked(EventArgs e)
		{
			try
			{
				// With no subscribers nothing happens; an exception from a handler is passed to
				// HandleException here and does not reach the button click.
				if (this.ShowPrevEventClicked != null)
				{
					this.ShowPrevEventClicked(this, e);
				}
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this, "OnShowPrevEventClicked", exp);
			}
		}

		protected virtual void OnShowNextEventClicked(EventArgs e)
		{
			try
			{
				if (this.ShowNextEventClicked != null)
				{
					this.ShowNextEventClicked(this, e);
				}
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this, "OnShowNextEventClicked", exp);
			}
		}

		#endregion

		#region Show Methods

		/// <summary>
		/// Write-only; a null value fails at value.Type and is rethrown through ExceptionHandler.
		/// </summary>
		public EventLogMessage EventMessage
		{
			set
			{
				try
				{
					// Image
					switch (value.Type)
					{
						// Entry types other than these three leave the icon of the previously
						// shown message in place.
						case EventLogEntryType.Error:
							picMessageType.Image = GRM.GetImage("tpu-error32.png");
							break;
						case EventLogEntryType.Warning:
							picMessageType.Image = GRM.GetImage("tpu-waringSign32.png");
							break;
						case EventLogEntryType.Information:
							picMessageType.Image = GRM.GetImage("tpu-information32.png");
							break;
					}

					// Category and number are packed into one figure: category 1 with number 234
					// gives 1*10000+234 = 10234.
					lblMessageNumber.Text = string.Format("{0} {1}", GRM.GetString("TXT_EVTLOG_EVENTMESSAGE"),
						value.CategoryId * 10000 + value.Number);
					// The invariant culture keeps the date and time separators the same whatever
					// the device's regional settings are.
					lblMessageDate.Text = value.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);

					lblMessageTitle.Text = value.Title;

					// Stays a single space when all four sections are empty, so the previous
					// message's text does not remain.
					txtMessageText.Text = " ";
					string description, consequence, cause, action;
					GetErrorBodyDetails(value.Body, out description, out consequence, out cause, out action);

					// Show info in panel
					if (description.Length > 0 || consequence.Length > 0 || cause.Length > 0 || action.Length > 0)
					{
						StringBuilder str = new StringBuilder();
						if (description.Length > 0)
						{
							// Each present section is written as a heading line, its text and a
							// blank line; the action section comes last and gets no trailing
							// newlines.
							str.Append( string.Format("{0}\n{1}\n\n", GRM.GetString("TXT_EVTLOG_DESCRIPTION"), description));
						}
						if (consequence.Length > 0)
						{
							str.Append( string.Format("{0}\n{1}\n\n", GRM.GetString("TXT_EVTLOG_CONSEQUENCES"), consequence));
						}
						if (cause.Length > 0)
						{
							str.Append( string.Format("{0}\n{1}\n\n", GRM.GetString("TXT_EVTLOG_CAUSES"), cause ));
						}
						if (action.Length > 0)
						{
							str.Append( string.Format("{0}\n{1}", GRM.GetString("TXT_EVTLOG_ACTION"), action));
						}
						txtMessageText.Text = str.ToString();
					}

					this.Invalidate();
				}
				catch (GeneralException ge)
				{
					ExceptionHandler.ReThrowException(this, "ShowEventMessage", ge);
				}
				catch (Exception exp)
				{
					ExceptionHandler.ReThrowException(this, "ShowEventMessage", exp);
				}
			}
		}

		public bool NextButton
		{
			set
			{
				try
				{
					cmdNext.Enabled = value;
					this.Invalidate();
				}
				catch (Exception exp)
				{
					ExceptionHandler.ReThrowException(this, "NextButton", exp);
				}
			}
		}

		public bool PrevButton
		{
			set
			{
				try
				{
					cmdPrevious.Enabled = value;
					this.Invalidate();
				}
				catch (Exception exp)
				{
					ExceptionHandler.ReThrowException(this, "PrevButton", exp);
				}
			}
		}

		#endregion

		#region Private Methods

		private void GetErrorBodyDetails(string xmlBody, out string description,
			out string consequences, out string causes, out string actions)
		{
			description = "";
			consequences = "";
			causes = "";
			actions = "";

			try
			{
				// The argument tags are turned into plain words so they stay in the section text
				// rather than being read as elements, for example "Value <arg1> high" becomes
				// "Value arg1 high".
				StringBuilder newbody = new StringBuilder(xmlBody);
				newbody.Replace("<arg1>", "arg1");
				newbody.Replace("<arg2>", "arg2");
				newbody.Replace("<arg3>", "arg3");
				newbody.Replace("<arg4>", "arg4");
				newbody.Replace("<arg5>", "arg5");

				XmlParserContext context = new XmlParserContext(null, null, null, XmlSpace.None);

				using (XmlTextReader aReader = new XmlTextReader(newbody.ToString(), XmlNodeType.Document, context))
				{
					// With no resolver, external references in the body are not fetched.
					aReader.XmlResolver = null;
					aReader.WhitespaceHandling = WhitespaceHandling.None;
					while(aReader.Read())
					{
						if (aReader.NodeType == XmlNodeType.Element)
						{
							switch (aReader.Name)
							{
								case "Description":
									// ReadString returns the element's text, and TrimEnd with an
									// empty array strips trailing whitespace; if a section element
									// appears twice, the later one wins.
									description = aReader.ReadString().TrimEnd(new char[]{});
									break;
								case "Consequences":
									consequences = aReader.ReadString().TrimEnd(new char[]{});
									break;
								case "Causes":
									causes = aReader.ReadString().TrimEnd(new char[]{});
									break;
								case "Actions":
									actions = aReader.ReadString().TrimEnd(new char[]{});
									break;
								default:
									break;
							}
						}
					}
					aReader.Close();
				}
			}
			catch (Exception exp)
			{
				// The out values were set to empty strings first, but the exception is rethrown,
				// so the caller never uses them.
				ExceptionHandler.ReThrowException(this, "GetErrorBodyDetails", exp);
			}

		}

		// Set all texts in this control to empty
		private void ClearMessage()
		{
			lblMessageDate.Text = String.Empty;
			lblMessageNumber.Text = String.Empty;
			lblMessageTitle.Text = String.Empty;			
			txtMessageText.Text = String.Empty;
		}

		#endregion

		#region Implementation of IComponent

		/// <summary>
		/// Lays out the children at fixed positions for a 640x250 control, with the three 48x48
		/// buttons stacked at x=580 to the right of the text area.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TpsCtrlEventMessage));
			this.lblMessageNumber = new TpsLabel();
			this.lblMessageDate = new TpsLabel();
			this.picMessageType = new PictureBox();
			this.lblMessageTitle = new TpsLabel();
			this.txtMessageText = new TextBox();
			this.cmdPrevious = new Button();
			this.cmdNext = new Button();
			this.cmdClose = new Button();
			this.SuspendLayout();
			// 
			// lblMessageNumber
			// 
			this.lblMessageNumber.Font = TpsFont.Font10b;
			this.lblMessageNumber.Location = new System.Drawing.Point(10, 3);
			this.lblMessageNumber.Size = new System.Drawing.Size(304, 15);
			this.lblMessageNumber.TabIndex = 11;
			this.lblMessageNumber.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
			this.lblMessageNumber.Title = "Event message - xxyyyy";
			// 
			// lblMessageDate
			// 
			this.lblMessageDate.Font = TpsFont.Font10b;
			this.lblMessageDate.Location = new System.Drawing.Point(405, 3);
			this.lblMessageDate.Size = new System.Drawing.Size(232, 15);
			this.lblMessageDate.TabIndex = 10;
			this.lblMessageDate.TextAlignment = System.Drawing.ContentAlignment.TopRight;
			this.lblMessageDate.Title = "Area where the message date is presented.";
			// 
			// picMessageType
			// 
			this.picMessageType.Font = TpsFont.Font12b;
			this.picMessageType.Image = null;
			this.picMessageType.Location = new System.Drawing.Point(10, 22);
			this.picMessageType.Size = new System.Drawing.Size(32, 32);
			this.picMessageType.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picMessageType.TabIndex = 9;
			// 
			// lblMessageTitle
			// 
			this.lblMessageTitle.Font = TpsFont.Font12b;
			this.lblMessageTitle.Location = new System.Drawing.Point(48, 30);
			this.lblMessageTitle.Size = new System.Drawing.Size(511, 20);
			this.lblMessageTitle.TabIndex = 7;
			this.lblMessageTitle.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
			this.lblMessageTitle.Title = "012345678901234567890123456789012345678901234567890123456";
			// 
			// txtMessageText
			// 
			this.txtMessageText.CaretVisible = false;
			this.txtMessageText.Font = TpsFont.Font11;
			this.txtMessageText.Location = new System.Drawing.Point(10, 60);
			this.txtMessageText.Multiline = true;
			this.txtMessageText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMessageText.SelectionLength = 0;
			this.txtMessageText.SelectionStart = 0;
			this.txtMessageText.SelectionVisible = false;
			this.txtMessageText.Size = new System.Drawing.Size(549, 180);
			this.txtMessageText.TabIndex = 6;
			this.txtMessageText.Text = "This is the area where the message text will be presented.";
			this.txtMessageText.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtMessageText.WordWrap = true;
			// 
			// cmdPrevious
			// 
			this.cmdPrevious.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPrevious.BackgroundImage = null;
			this.cmdPrevious.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.cmdPrevious.Font = TpsFont.Font12b;
			this.cmdPrevious.Image = ((System.Drawing.Image)(resources.GetObject("cmdPrevious.Image")));
			this.cmdPrevious.Location = new System.Drawing.Point(580, 30);
			this.cmdPrevious.Size = new System.Drawing.Size(48, 48);
			this.cmdPrevious.TabIndex = 12;
			this.cmdPrevious.Text = "";
			this.cmdPrevious.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleLeft;
			this.cmdPrevious.Click += new EventHandler(this.cmdPrevious_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.BackColor = System.Drawing.SystemColors.Control;
			this.cmdNext.BackgroundImage = null;
			this.cmdNext.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.cmdNext.Font = TpsFont.Font12b;
			this.cmdNext.Image = ((System.Drawing.Image)(resources.GetObject("cmdNext.Image")));
			this.cmdNext.Location = new System.Drawing.Point(580, 110);
			this.cmdNext.Size = new System.Drawing.Size(48, 48);
			this.cmdNext.TabIndex = 13;
			this.cmdNext.Text = "";
			this.cmdNext.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleLeft;
			this.cmdNext.Click += new EventHandler(this.cmdNext_Click);
			// 
			// cmdClose
			// 
			this.cmdClose.BackColor = System.Drawing.SystemColors.Control;
			this.cmdClose.BackgroundImage = null;
			this.cmdClose.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.cmdClose.Font = TpsFont.Font12b;
			this.cmdClose.Image = ((System.Drawing.Image)(resources.GetObject("cmdClose.Image")));
			this.cmdClose.Location = new System.Drawing.Point(580, 192);
			this.cmdClose.Size = new System.Drawing.Size(48, 48);
			this.cmdClose.TabIndex = 14;
			this.cmdClose.Text = "";
			this.cmdClose.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleLeft;
			this.cmdClose.Click += new EventHandler(this.cmdClose_Click);
			// 
			// TpsCtrlEventMessage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.cmdNext);
			this.Controls.Add(this.cmdPrevious);
			this.Controls.Add(this.lblMessageNumber);
			this.Controls.Add(this.lblMessageDate);
			this.Controls.Add(this.picMessageType);
			this.Controls.Add(this.lblMessageTitle);
			this.Controls.Add(this.txtMessageText);
			this.Size = new System.Drawing.Size(640, 250);
			this.ResumeLayout(false);

		}
		
		#endregion

		#region Button Pressed methods
		private void cmdPrevious_Click(object sender, EventArgs e)
		{
			try
			{
				this.OnShowPrevEventClicked(e);
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this,"cmdPrevious_Click",exp);
			}
		}

		private void cmdNext_Click(object sender, EventArgs e)
		{
			try
			{
				this.OnShowNextEventClicked(e);
			}
			catch (Exception exp)
			{
				ExceptionHandler.HandleException(this,"cmdNext_Click",exp);
			}
		}

		private void cmdClose_Click(object sender, EventArgs e)
		{
			// Only hides the control; the current message stays loaded, and the owner must set
			// Visible again to show it.
			this.Visible = false;
		}
		#endregion

	}
}
