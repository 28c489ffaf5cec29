/*
 * Reads device journals and user accounts from panels over the ZBUS link, and writes journal
 * reports as HTML. Jurnal_WriteFileBeg builds the report file name through NameFile, opens the
 * HtmlWrite document and writes the header row. ReadJurnalConfig then checks the device type, asks
 * for the journal's current position and reads every page from newest to oldest, writing one row
 * per page with the same column set. SrvLogOutUserThread and SrvGetUserThread run as worker
 * threads; they share the server object under lockSrv and the progress form _pf, and set
 * srvThread_canStart when they finish. SrvGetUserThread also starts a parsing thread and waits for
 * replies through the shared alert fields.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.IO;

using ZBUS;
using ZBUSServer;


namespace PelreVik
{
	/// <summary>
	/// Форма программирования системного сервера
	/// </summary>
	public partial class ServerForm : BaseForm
	{
		#region private methods

		/// <summary>
		/// Reads max_record pages of one journal from the device in devrow and appends one row per
		/// page to hr. hr must already hold the header that Jurnal_WriteFileBeg wrote for the same
		/// ind_jur. ind_jur 2 selects journal 2 on the device and any other value selects journal
		/// 1. ind_jur 1 or 2 gives 7-column rows and other values give 9. A failed check shows a
		/// message and throws; a failed page read asks the user whether to continue.
		/// </summary>
		private void ReadJurnalConfig(bool isadapter, int ind_jur, int max_record, CfgDataSet.devicesRow devrow, SpReports.HtmlWrite hr)
		{
			int k = 0,i2 = 0,chit=0;
			double tm;
			ulong adr;
			byte[] buf=null;
			int jurn_end= max_record;

			//Определяем адрес уровня АДАПТЕРА
			adr = devrow.address;
			// When an adapter is set, its address goes one byte above the highest byte of the
			// device address. Example: device 5 with adapter 2 gives 5 | (2<<8) = 517, and device
			// 300 with adapter 2 gives 300 | (2<<16).
			if (this.AdapterAddress > 0)
			{
				if (adr > 0 && adr < 256) adr|=this.AdapterAddress<<8;
				else if (adr > 256 && adr<65536) adr|=this.AdapterAddress<<16;
				else if (adr > 65536 && adr<16777216) adr|=this.AdapterAddress<<24;
				else if (adr > 16777216 && adr<4294967296) adr|=this.AdapterAddress<<32;
				else adr|=this.AdapterAddress<<40;
			}


			// опрос типа устройства
			_pf.LabelText = "Идентификация устройства по адресу " + ZBUSBase.GetAddressString(adr << 16)+"...";
			
			_pf.ResetProgress();

			// The type query goes to the device address shifted up two bytes, and the first byte
			// of the reply is the device type code.
			buf = this.Send(ABONENTS.ABONENT_ADDRESS, adr << 16, COMMANDS.CONFIG_GET_TYPE, null, NOTICES.STATE_TYPE, adr << 16);
			// If there is no reply, the listed panel types cannot go on, so the read stops with an
			// error. For other device types the user may choose to skip the check.
			if(buf == null || buf.Length == 0)
			{
				if (ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.ZEUS_PANEL
				    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PH_PANEL
				    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PHE_PANEL
				    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PH_C_PANEL
				    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PHE_C_PANEL
				    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PH_E_PANEL
				    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PHE_E_PANEL)
				{
					MessageBox.Show(this, "Произошла ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(adr) + ".\r\nПроверьте соединение СОМ-порта", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					throw new Exception("Ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(adr));
				}
				if (MessageBox.Show(this, "Произошла ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(adr) + ".\r\nПродолжить?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					throw new Exception("Ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(adr));
			}
			else if(buf[0] != (byte)ZBUSBase.GetCodeByTypeString(devrow.type))
			{
				// A reply whose type differs from the configured type aborts the read. The raw
				// code is turned into a DEVICES value so it can be named in the message and in the
				// user log.
				DEVICES dev = DEVICES.UNKNOWN;
				try { dev = (DEVICES)buf[0]; } catch (Exception) { }

				string t = "Тип устройства по адресу " + ZBUSBase.GetAddressString(adr) + " указан неверно." + "Обнаружено: " + ZBUSBase.GetTypeStringByCode(dev);
				MessageBox.Show(this, t, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				PelreVikMain.AddUserLogEntry(t);
				throw new Exception(t);
			}


			// опрос текущей позиции журнала
			_pf.LabelText = "Запрос текущей тозиции журнала по адресу " + ZBUSBase.GetAddressString(adr)+"...";
			// The journal selector goes into the second byte of the request address: 2 for ind_jur
			// 2, otherwise 1. Example: adr 517 with journal 1 gives adr2 = 517·65536 + 256.
			int jrn_id = ((ind_jur == 2) ? 2 : 1);
			ulong adr2 = (adr << 16) + ((ulong)jrn_id << 8);
			buf = this.Send(ABONENTS.ABONENT_ADDRESS, adr2, COMMANDS.STATE_GET_LOG_CURRENT_POS, null, NOTICES.STATE_LOG, adr2);

			// The first two reply bytes give the newest page number. It must be in 1..max_record;
			// otherwise the reply is treated as a link error.
			UInt16 start_index_jur = BitConverter.ToUInt16(buf, 0);
			if(start_index_jur == 0 || start_index_jur > max_record)
			{
				MessageBox.Show(this, "Произошла ошибка при чтении текущей позиции журнала по адресу " + ZBUSBase.GetAddressString(adr) + ".\r\nПроверьте соединение СОМ-порта", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw new Exception("Ошибка при чтении текущей позиции журнала " + ZBUSBase.GetAddressString(adr));
			}
			
			// опрос страниц журнала
			k = 0;
			jurn_end = max_record;

			DateTime dtn1 = DateTime.Now,dtn2 = DateTime.Now;
			TimeSpan ts;

			_pf.SetElapsedTime(0);
			_pf.SetRemainingTime(0);
			_pf.LabelText = "Чтение страниц журнала для устройства " + ZBUSBase.GetAddressString(adr) + "...";
			_pf.ResetProgress();

			SafeAddEntry("Чтение страницы ", 0);
			Thread.Sleep(50);
			
			// Walks backwards from the current position and wraps around, so pages come newest
			// first and each number from 1 to max_record is requested once. Example: start 3 with
			// max_record 10 gives 3, 2, 1, 10, 9, … 4.
			for(int i=0; i<max_record ; i++) {
				dtn2 = DateTime.Now;
				jrn_id =( (ind_jur==2) ?2:1); 
				adr2 =(adr<<16) +((ulong)jrn_id << 8);

				// curr pos чтения в прогрессе
				ushort naddr=(ushort) ((start_index_jur - i) <= 0 ? start_index_jur - i + max_record: start_index_jur - i);
			
				// The page number is sent as two bytes in the machine's byte order.
				byte[] buf2 = BitConverter.GetBytes(naddr);
				buf = this.Send(ABONENTS.ABONENT_ADDRESS, adr2, COMMANDS.STATE_GET_LOG_PAGE, buf2, NOTICES.STATE_LOG_PAGE, adr2);
				// A reply shorter than 18 bytes cannot fill the fields read below. It is logged,
				// and if the user continues, no row is written for that page.
				if(buf == null || buf.Length < 18)
				{
					SafeAddEntry("Чтение страницы журнала " + ZBUSBase.GetAddressString(adr2) + " выполнено с ошибкой", -1);
				    if (MessageBox.Show(this, "Произошла ошибка при чтении страницы журнала по адресу " + ZBUSBase.GetAddressString(adr) + ".\r\nПродолжить?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						throw new Exception("Ошибка чтения станицы журнала по адресу " +  ZBUSBase.GetAddressString(adr));
				}
				else {
					// Reply layout used below: bytes 0–1 page index, 2 event code, 3 device type,
					// 4 type at level A1, 5–6 value for the zone column, 7–10 address, 11 reset
					// event code, 12–14 time, 15–17 date.
					string tp,_address,dt,tms,erri="-";

					// индекс страницы журнала
					int index_jur = BitConverter.ToUInt16(buf, 0);
					
					// индекс подсказки журнала
					int id_sost = BitConverter.ToUInt16(buf, 5);

					// день мясяц год
					dt = String.Format("{0:d2}.{1:d2}.{2:d2}", buf[15], buf[16], buf[17]);

					// часы минуты секунды
					tms = String.Format("{0:d2}:{1:d2}:{2:d2}", buf[12], buf[13], buf[14]);

					// адрес устройства 
					_address = "";
					// Byte 10 is the top address part [К]. It is shown only when it is non-zero,
					// which gives four or three dotted parts to match the header.
					if (buf[10] != 0)
						_address = String.Format("{0}.{1}.{2}.{3}", buf[10], buf[7], buf[8], buf[9]);
					else
						_address = String.Format("{0}.{1}.{2}", buf[7], buf[8], buf[9]);

					// тип события и сброса 
					tp = "";
					string ts_beg = "\r\n(";
					// The event name comes from byte 2. If the mapping throws, the event text
					// stays empty and the code goes to the user log.
					try {
						NOTICES tv = (NOTICES) buf[2];
						tp =  ZBUSBase.GetNoticeStringByCode(tv);					
					}
					catch (Exception)
					{
						PelreVikMain.AddUserLogEntry(String.Format("Неизвестный код сообщения {0}", buf[2]));
					}

					// A non-zero byte 11 appends the reset event name to the event text, on a new
					// line and in parentheses.
					if (buf[11] != 0) {
						try {
							NOTICES tv = (NOTICES) buf[11];
							tp +=  ts_beg; tp +=  ZBUSBase.GetNoticeStringByCode(tv) + ")";					
						}
						catch (Exception)
						{
							PelreVikMain.AddUserLogEntry(String.Format("Неизвестный код сообщения {0}", buf[11]));
						}
					}

					// The zone column shows "-" when the value is zero.
					if (id_sost != 0)
						erri = id_sost.ToString();

					DEVICES dv;
					try
					{
						dv = (DEVICES) buf[3];
					}
					catch (Exception)
					{
						dv = DEVICES.UNKNOWN;
					}
					// A device code that maps to UNKNOWN is shown as its raw number in
					// parentheses.
					string td2 = ZBUSBase.GetSmallStringByCode_J(dv);
					if (dv == DEVICES.UNKNOWN)
						td2 = String.Format("({0})", buf[3]);

            
					try
					{
						dv = (DEVICES) buf[4];
					}
					catch (Exception)
					{
						dv = DEVICES.UNKNOWN;
					}
					string td1 = ZBUSBase.GetSmallStringByCode_J(dv);
					if (dv == DEVICES.UNKNOWN)
						td1 = String.Format("({0})", buf[4]);
            

					// The column set must match the header from Jurnal_WriteFileBeg. Journals 1
					// and 2 leave out the A1 type column and the reset code column.
					if (ind_jur == 1 || ind_jur==2)
						hr.WriteRow(new string[] { index_jur.ToString(), dt, tms, erri, _address, td2, tp });
					else
						hr.WriteRow(new string[] { index_jur.ToString(), dt, tms, erri, _address, td2, td1, buf[11].ToString(),tp });

                    SafeAddEntry("Чтение страницы журнала" + ZBUSBase.GetAddressString(adr2) , -1);
					PelreVikMain.AddUserLogEntry("Чтение страницы ((ReadJurnalConfig))" + ZBUSBase.GetAddressString(adr2));
					PelreVikMain.AddUserLogEntry("Чтение страницы (ReadJurnalConfig) адрес " + ZBUSBase.GetAddressString(adr2) +
					    " параметры " + StaticFunction.getDataText(buf));

				}
				// Advances the bar about once per hundredth of the journal. For example,
				// max_record 1000 gives one step every 10 pages.
				if (i % (max_record / 100) == 0)		// 1% шкалы
					_pf.UpdateProgress();

				// The time shown is elapsed time since the start plus pages left times the
				// duration of the current page. Example: 20 s elapsed, 90 pages left and 0.5 s for
				// this page give 65.
				chit = chit + 1;                                 // количество принятыхъ
				if(chit <= jurn_end)        // передача даных прогрессу
				{
					DateTime dtn3 = DateTime.Now;
					ts = dtn3.Subtract(dtn1);
					i2 =(int)ts.TotalSeconds;
					_pf.SetElapsedTime(i2);
					tm = DateTime.Now.Subtract(dtn2).TotalSeconds;
					_pf.SetRemainingTime(i2+ (int)((jurn_end - chit) * tm));
				}
			}				// for(int i=start_index_jur
			// After the last page, the skipmessages flag and the time displays are cleared.
			skipmessages = false;

			_pf.SetElapsedTime(0);
			_pf.SetRemainingTime(0);
		}  // ReadJurnalConfig(bool isadapter,   )

		/// <summary>
		/// Builds the report path in flnm from three parts in order: the configured report folder
		/// with a trailing separator ensured, the incoming value of flnm, and name with the
		/// configured prefix in front. Example: folder reports, prefix A_, name jur_a_p.htm and an
		/// empty flnm give reports + separator + A_jur_a_p.htm. Returns false only when the result
		/// is empty.
		/// </summary>
		private static bool NameFile(string name,ref string flnm)
		{
			bool jur_file = true;
			string rep_path = "";
			string sp_path = PelreVik.Properties.Settings.Default.ReportPathTextBox;
			string j_name = PelreVik.Properties.Settings.Default.BeginNameReport;
			
			// A folder that already ends in the separator is used as it is. An empty setting
			// leaves just the file name, which is relative to the current directory.
			if (sp_path.Length > 0 && sp_path[sp_path.Length-1] == Path.DirectorySeparatorChar)
				rep_path = sp_path;
			else if (sp_path.Length > 0)
				rep_path = sp_path + Path.DirectorySeparatorChar;


			if (j_name.Length > 0)
				name = j_name + name;

			flnm = rep_path + flnm;
			PelreVikMain.AddUserLogEntry(String.Format("ServerForm: путь  по умолчаuию {0} имя файла отчета  {1}",rep_path,flnm));
			jur_file = true;
			flnm = flnm + name;

			if (flnm == null || flnm.Length == 0) 
				jur_file = false;
			
			return jur_file;
		}

		/// <summary>
		/// Chooses titles and the file name by ind_jur (1 general fire-extinguishing journal, 2
		/// automation state journal, 3 general security alarm journal), opens the HTML report and
		/// writes the header row. hr stays null if NameFile fails or if the user refuses to
		/// overwrite an existing file.
		/// </summary>
		private void Jurnal_WriteFileBeg(int ind_jur,out SpReports.HtmlWrite hr)
		{
			string n1 = "", n2 = "", n3 = "";

			hr = null;
			// n1 is the document title, n2 the table caption and n3 the file name. An ind_jur
			// outside 1..3 leaves n2 and n3 empty.
			if (ind_jur == 1 || ind_jur ==3)
				n1 =" Общий журнал событий  ";
			else
				n1 = " Журнал изменений состояния автоматики  ";


			if (ind_jur == 1)
			{
				n2 =" Общий журнал событий  <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»" ;
				n3 ="jur_all_p.htm";
			}
			if (ind_jur == 2)
			{
				n2 =" Журнал изменений состояния автоматики    <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»" ;
				n3 ="jur_a_p.htm";
			}
			if (ind_jur == 3)
			{
				n2 =" Общий журнал событий  <br /> СИСТЕМА ОХРАННОЙ СИГНАЛИЗАЦИИ  «ЗЕВС»" ;
				n3 ="jur_all_z.htm";
			}


			string jurFile = "";

			if (NameFile(n3,ref jurFile))
			{
				//  контроль 
				if (File.Exists(jurFile)) 
				{
					// An existing report is deleted only after the user agrees. Otherwise the
					// method returns with hr still null.
					if (MessageBox.Show(this,String.Format("Файл отчета {0} уже существовал, он будет перезаписан. Продолжить ?",jurFile),"Предупреждение", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						PelreVikMain.AddUserLogEntry(String.Format("Старый файл удален {0}",jurFile));
						File.Delete(jurFile);
					} else 
						return;
				}

				List<string> arr = new List<string>();
				arr.Add("№ ");
				arr.Add("Дата"); 
				arr.Add("Время"); 
				arr.Add("Зона"); 
				arr.Add("Адрес ([К].[A2].[A1].[A0])");   
				arr.Add("Тип устройства"); 

				// Extra columns for any ind_jur other than 1 and 2. They match the 9-value rows
				// written by ReadJurnalConfig.
				if (ind_jur != 1 && ind_jur != 2)
				{
					arr.Add("Тип уст-ва \n\r уровня A1"); 
					arr.Add("Код  \n\r сбрасываемого \n\r события"); 
				}
				arr.Add("Событие");   

				// The writer is created on the final path. The caption and the header cells are
				// written only after StartDocument succeeds.
				hr = new SpReports.HtmlWrite(jurFile);
				if (!hr.StartDocument(n1))
				{
					MessageBox.Show(this, "Ошибка формирования файла");
					return;
				}
				hr.StartTable(n2,"#C0FFCC");
				hr.StartRow();
				for (int i = 0; i < arr.Count; i++)
					hr.WriteCell(arr[i], HorizontalAlignment.Center, true, 1,1);
				hr.EndRow();

			}   // if (NameFile(n3,ref jurFile))
		}


		/// <summary>
		/// Worker thread that logs the current user out of the single top-level Zeus panel. It
		/// clears server device 0, registers the panel address, checks that the device answers as
		/// ZEUS_PANEL and sends USER_LOGOUT. Errors stay on the progress form for 5 seconds. In
		/// every case the form is closed and srvThread_canStart is set again.
		/// </summary>
		private void SrvLogOutUserThread()
		{
			try
			{
				_pf.SetStopEnable(true);
				_pf.ResetProgress();
				// _srv is shared with other threads, so it is changed only under lockSrv and only
				// when it is not null.
				lock(lockSrv)
				{
					if (_srv != null)
						_srv.RemoveDevice(0);
				}

				// Selects ZEUS_PANEL rows with an address in 1..255 and an empty level_id. Exactly
				// one row must match, otherwise the method stops.
				string filter = "(address < 256) AND (address > 0) AND " +
				    " (LEN(level_id) = 0) AND " +
				    "(type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL) + "')";
				CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])this.srvdata.devices.Select(filter);
				if(rows == null || rows.Length == 0)
				{
					throw new Exception("Не найдены устройства для завершения авторизации");
				}
				else if(rows.Length > 1)
				{
					throw new Exception("Найдено несколько устройств для завершения авторизации");
				}
				else
				{
					lock(lockSrv)
					{
						if (_srv != null)
							_srv.AddDevice((byte)rows[0].address);
					}
					ulong adr = rows[0].address;

					_pf.LabelText = "Проверка типа устройства по адресу " + ZBUSBase.GetAddressString(adr)+"...";

					byte[] buf = this.Send(ABONENTS.ABONENT_ADDRESS, adr << 16, COMMANDS.CONFIG_GET_TYPE, null, NOTICES.STATE_TYPE, adr << 16);
					if(buf == null || buf.Length == 0)
						throw new Exception("Ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(adr));
					else if(buf[0] != (byte)DEVICES.ZEUS_PANEL)
					{
						DEVICES dev = DEVICES.UNKNOWN;
						try { dev = (DEVICES)buf[0]; } catch (Exception) { }
						string t = "Тип устройства по адресу " + ZBUSBase.GetAddressString(adr) + " указан неверно.Обнаружено: " + ZBUSBase.GetTypeStringByCode(dev);
						MessageBox.Show(this, t, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
						throw new Exception(t);
					}

					_pf.LabelText = "Завершение авторизации пользователя в устройстве с адресом " + ZBUSBase.GetAddressString(adr) + "...";

					// The logout reply is not checked.
					this.Send(ABONENTS.ABONENT_ADDRESS, adr << 16, COMMANDS.USER_LOGOUT, null, NOTICES.EVENT_USER_LOGOUT, adr << 16);
				}
			}
			catch(ThreadAbortException)
			{
				// This exception is expected because we are calling
				// Thread.Abort() to kill the thread on cancel.  We
				// will just ignore it.
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.ToString());
				_pf.LabelText = ex.Message;
				_pf.SetStopEnable(false);
				SafeAddEntry(ex.Message, 0);
				PelreVikMain.AddUserLogEntry(ex.Message);
				// Keeps the error message visible before the finally block closes the progress
				// form.
				Thread.Sleep(5000);
			}
			finally
			{
				SafeCloseProgressForm();
				srvThread_canStart = true;
			}
		}

		/// <summary>
		/// Worker thread that reads user accounts from the device chosen as the user source. It
		/// registers the adapter or the panel with the server, checks the device type, starts
		/// _getUserServiceThread and polls until getUserDoStop is set or alertstatus reports an
		/// error. It then reads each account in RealUsersTreeView as two replies and updates its
		/// node. On exit it aborts the parsing thread, closes the progress form and re-enables
		/// buttons 1 and 2.
		/// </summary>
		private void SrvGetUserThread()
		{
			try
			{
				int ii=0;
				int i2,v= 0;

				_pf.SetStopEnable(true);
				_pf.ResetProgress();
				DateTime dtn1 = DateTime.Now;
				_pf.SetElapsedTime(0);
				_pf.SetRemainingTime(0);

				ulong socket=0,adr,adr_pan_sost=0;
				DEVICES devd=DEVICES.UNKNOWN;
				byte[] buf;
				// Cleared before the parsing thread starts, so the poll loop below does not exit
				// on a stale value. The list and the tree are cleared so they receive fresh
				// results.
				getUserDoStop = false;

				getUsersServiceList.Clear();
				SafeClearUsersTree();

				// сброс адреса устройства в сервере
				lock(lockSrv)
				{
					// Done under lockSrv because _srv is shared; the same lock guards the
					// AddDevice calls below.
					if (_srv != null)
						_srv.RemoveDevice(0);
				}

				//Поиск контроллера для которого выполняется инициализация пользователя
				string filter = "(address < 256) AND (address > 0) AND " +
				    "(LEN(level_id) = 0) AND " +
				    "(type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL) + "')";
				CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])this.srvdata.devices.Select(filter);

				if(rows == null || rows.Length == 0)
				{
					throw new Exception("Не найдены устройства для считывания пользователей");
				}
				else if(rows.Length > 1)
				{
					throw new Exception("Найдено несколько устройств для считывания пользователей");
				}
				else
				{
					// установка адреса устройства в сервере для выполнения запросов к устройству
					if (this.AdapterAddress > 0)
					  lock(lockSrv)
					  {
						// When an adapter is present, the adapter's address is registered instead
						// of the panel's.
						if (_srv != null)
							_srv.AddDevice((byte)this.AdapterAddress);
					  }
					else
						lock(lockSrv)
						{
							if (_srv != null)
								_srv.AddDevice((byte)rows[0].address);
						}

					// Выбор устройства
					// Разобрать строчки с выбранным устройством
					// при общей авторизации необходимо считать список пользователей по адресу
					socket = (AdapterAddress << 8);
					// The selected entry is split on a space into a type and an address. "Зевс-ЦБ"
					// selects ZEUS_PANEL and any other type selects PHE_PANEL.
					string pnr = SafeGetSelectedUserSourceDevice();
					string[] pnrA = pnr.Split(" ".ToCharArray());
					adr_pan_sost =ZBUSBase.GetAddressValue(pnrA[1]);
					devd = (pnrA[0] == "Зевс-ЦБ") ? DEVICES.ZEUS_PANEL : DEVICES.PHE_PANEL;
					// The adapter number goes above the device address: a one-byte address gets it
					// in its second byte, a longer address in its third. Example: adapter 2 and
					// address 5 give 5 | 512 = 517.
					if (adr_pan_sost < 256)
						adr_pan_sost |= socket;
					else 
						adr_pan_sost |= (socket << 8);

					_pf.LabelText = "Проверка типа устройства по адресу " + ZBUSBase.GetAddressString(adr_pan_sost)+"...";

						buf = this.Send(ABONENTS.ABONENT_ADDRESS, adr_pan_sost<<16, COMMANDS.CONFIG_GET_TYPE, null, NOTICES.STATE_TYPE, adr_pan_sost<<16);

						if(buf == null || buf.Length == 0)
						{
							if (MessageBox.Show(this, "Произошла ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(adr_pan_sost) + ".\r\nПродолжить?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
								throw new Exception("Ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(adr_pan_sost));
						}
						else if(buf[0] != (byte) devd)
						{
							DEVICES dev = DEVICES.UNKNOWN;
							try { dev = (DEVICES)buf[0]; } catch (Exception) { }
							string t = "Тип устройства по адресу " + ZBUSBase.GetAddressString(adr_pan_sost) + " указан неверно.Обнаружено: " + ZBUSBase.GetTypeStringByCode(dev);
							MessageBox.Show(this, t, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
							throw new Exception(t);
						}

					_pf.LabelText = "Получение информации о пользователях по адресу " + ZBUSBase.GetAddressString(adr_pan_sost)+"...";

					// создание и запуск отдельного потока для обработки и сохранения данных,
					// полученных с устройства 

					getUsersServiceThread = new Thread(new ThreadStart(this._getUserServiceThread));
					// The parsing thread is started before the first page request. The finally
					// block aborts it if it is still alive.
					getUsersServiceThread.Name = "GET_USER_SERVICE_THREAD";
					getUsersServiceThread.Start();

					Console.WriteLine("Основной: Поток разбора запущен");

					// The request address is the device shifted two bytes with 3 in the second
					// byte. For example, 517 gives 517·65536 + 768.
					adr = ((adr_pan_sost) << 16) + (3 << 8);
					// запрос страницы пользователей для выбранного устройства
					this.Send(ABONENTS.ABONENT_ADDRESS, adr, COMMANDS.CONFIG_GET_USER_PAGE, null, NOTICES.STATE_USER_PAGE, adr);
					Console.WriteLine("Основной: Первый пакет поставлен в очередь");
					// Polls every 100 ms. Each pass writes the awaited notice and address again
					// into alertevt and alertadr. The loop exits when alertstatus is not OK or
					// when other code has set getUserDoStop.
					while(true)
					{
						if (alertstatus != SERVER_STATUS.OK)
						{
							Console.WriteLine("Основной: Получена ошибка чтеноя");
							PelreVikMain.AddUserLogEntry("Основной: Получена ошибка чтеноя");
							break;
						}
						alertevt = NOTICES.STATE_USER_PAGE;
						alertadr = adr;
						if (this.getUserDoStop) 
						{
							Console.WriteLine("Основной: Получено условие выхода");
							PelreVikMain.AddUserLogEntry("Основной: Получено условие выхода");
							break;
						}
						if (!this.getUserDoStop) Thread.Sleep(100);
					}
				}

				// Second phase: one account is read per tree node, and the node count sets the
				// progress range.
				ii = SafeGetRealUsersCount();
				_pf.ProgressMaximum = ii;

				// Holds both replies for one account: the first at offset 0 and the second at
				// offset 32. Array.Copy throws if the second reply is longer than 29 bytes.
				Byte[] buf2 = new byte[61];  

				foreach (TreeNode tn in RealUsersTreeView.Nodes)
				{
 					string[]  pnr = tn.Text.Split( ":".ToCharArray() );


					_pf.LabelText = "Чтение учетной записи пользователя \"" + pnr[0] + "\" (" + (v+1).ToString() + " / " + ii.ToString() + ")";
					// The node's Name is sent as the request parameter after conversion from
					// UTF-16 to code page 1251 bytes.
					byte[] bn = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251),Encoding.Unicode.GetBytes(tn.Name));
					this.Send(ABONENTS.ABONENT_ADDRESS, adr_pan_sost<<16, COMMANDS.CONFIG_GET_USER_PAGE, 
						bn, NOTICES.STATE_USER_PAGE, (adr_pan_sost<<16) +256);

					bool lockTaken = false;
					try
					{
					    // alertparams is shared, so it is copied under lockAlertParam. lockTaken
					    // makes Monitor.Exit run only if Enter succeeded.
					    Monitor.Enter(lockAlertParam, ref lockTaken);
					    Array.Copy(alertparams, 0, buf2, 0, alertparams.Length);
					}
					finally
					{
					    if (lockTaken) Monitor.Exit(lockAlertParam);
					}

					// The event is reset before alertevt and alertadr name the second awaited
					// reply (address plus 512). This way WaitOne blocks until a new signal instead
					// of passing on one left from before.
					this._svcmre.Reset();
					alertevt = NOTICES.STATE_USER_PAGE;
					alertadr = (adr_pan_sost<<16) +512;
					this._svcmre.WaitOne();
			    lockTaken = false;
			    try
			    {
			        Monitor.Enter(lockAlertParam, ref lockTaken);
			        Array.Copy(alertparams, 0, buf2, 32, alertparams.Length);
			    }
			    finally
			    {
			        if (lockTaken) Monitor.Exit(lockAlertParam);
			    }

			    // The combined 61-byte record updates the user's node.
			    SafeUpdateUserNode(buf2);

					_pf.UpdateProgress();
					v = v + 1;                                 // количество принятыхъ
					i2 = (int)(DateTime.Now.Subtract(dtn1).TotalSeconds);
					_pf.SetElapsedTime(i2);
					// The remaining-time value is the estimated total, ii·elapsed/v. For example,
					// 10 users with 20 s spent after 4 give 50.
					_pf.SetRemainingTime(ii * i2/v);
				}  // foreach      
			}
			catch(ThreadAbortException)
			{
				// Aborting this thread also stops the parsing thread.
				if (this.getUsersServiceThread != null && this.getUsersServiceThread.IsAlive)
				{
     			  this.getUsersServiceThread.Abort();
				}
				// This exception is expected because we are calling
				// Thread.Abort() to kill the thread on cancel.  We
				// will just ignore it.
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.ToString());
				_pf.LabelText = ex.Message;
				_pf.SetStopEnable(false);
				SafeAddEntry(ex.Message, 0);
				PelreVikMain.AddUserLogEntry(ex.Message);
				Thread.Sleep(5000);
			}
			finally
			{
				// Aborts the parsing thread if it is still running, then releases the UI: closes
				// the progress form, allows another server thread to start and re-enables buttons
				// 1 and 2.
				if (this.getUsersServiceThread != null && this.getUsersServiceThread.IsAlive)
				{
					this.getUsersServiceThread.Abort();
				}

				SafeCloseProgressForm();
				srvThread_canStart = true;
				SetEnabledButton(2,true);
				SetEnabledButton(1,true);
			}
		}  // srv_get_user

		#endregion
	}
}
