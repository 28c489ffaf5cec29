/*
 * Handles the network form's address fields, its report buttons and loading of a binary device
 * configuration file. Each leave handler makes sure a tcp_ip row exists in phdata, creating it for
 * the current fulladr on first use. It then passes the field's index to Work_Leave, but only while
 * doWorkLeaveField is set. Two HTML reports are built through HtmlWrite: one from the zone list
 * view's groups and one by a recursive walk over the device rows. The loaded file is checked by
 * StaticFunction, then either creates a new device or hands a command list to the slave device
 * panel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.IO;
// библиотеки отчета
using SpReports;
using ZBUS;
using PelreVik.Classes;

namespace PelreVik
{
	// формы для регистрации адаптера и смежных устройств
	public partial class PHNetForm : PHEForm
	{
		/// <summary>
		/// The tcp_ip row is kept in b_tcp_row and shared by all field handlers, so only the first
		/// leave of any field creates it.
		/// </summary>
		void ipAddressControl1_Leave(object sender, EventArgs e)
		{
			if(b_tcp_row != null)
			{
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,1, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata,sender,e);
				}
			}
			else
			{
				// A new row gets only the form's full address here. It is added to the table after
				// Work_Leave has run, so the row goes in even when doWorkLeaveField is false.
				b_tcp_row = phdata.tcp_ip.Newtcp_ipRow();
				b_tcp_row.address = fulladr;
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,1, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata,sender,e);
				}
				phdata.tcp_ip.Addtcp_ipRow(b_tcp_row);

			}
			// Copies the four bytes of the main address into ipAddressControl3. That control is
			// enabled only for the SetValue call and then disabled again, so the user cannot edit
			// the copy.
			byte[] bb = ipAddressControl1.GetAddressBytes();
			ipAddressControl3.Enabled = true;
			ipAddressControl3.SetValue(bb[0],bb[1],bb[2],bb[3]);
			ipAddressControl3.Enabled = false;
		}

		/// <summary>
		/// Same pattern as the address field, with index 2 passed to Work_Leave.
		/// </summary>
		void ipMaskrdControl2_Leave(object sender, EventArgs e)
		{
			if(b_tcp_row != null)
			{
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,2, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata,sender,e);
				}
			}
			else
			{
				b_tcp_row = phdata.tcp_ip.Newtcp_ipRow();
				b_tcp_row.address = fulladr;
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,2, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata,sender,e);
				}
				phdata.tcp_ip.Addtcp_ipRow(b_tcp_row);

			}
		}

		void ipMaskrdControl3_Leave(object sender, EventArgs e)
		{
			if(b_tcp_row != null)
			{
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata, sender,e);
				}
			}
			else
			{
				b_tcp_row = phdata.tcp_ip.Newtcp_ipRow();
				b_tcp_row.address = fulladr;
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata, sender, e);
				}
				phdata.tcp_ip.Addtcp_ipRow(b_tcp_row);

			}
		}

		/// <summary>
		/// The numeric fields use the shorter Work_Leave overload, without the reserve checkbox
		/// flag, the second address pair and phdata; index 4 identifies this field.
		/// </summary>
		void numericUpDown1_Leave(object sender, EventArgs e)
		{
			if(b_tcp_row != null)
			{
				if(doWorkLeaveField == true)
				{
					Work_Leave(4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,sender,e);
				}
			}
			else
			{
				b_tcp_row = phdata.tcp_ip.Newtcp_ipRow();
				b_tcp_row.address = fulladr;
				if(doWorkLeaveField == true)
				{
					Work_Leave(4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,sender,e);
				}
				phdata.tcp_ip.Addtcp_ipRow(b_tcp_row);

			}
		}

		/// <summary>
		/// Index 5 with the short overload; the same index with the long overload belongs to
		/// ipAddressControl2.
		/// </summary>
		void numericUpDown2_Leave(object sender, EventArgs e)
		{
			if(b_tcp_row != null)
			{
				if(doWorkLeaveField == true)
				{
					Work_Leave(5, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,sender,e);
				}
			}
			else
			{
				b_tcp_row = phdata.tcp_ip.Newtcp_ipRow();
				b_tcp_row.address = fulladr;
				if(doWorkLeaveField == true)
				{
					Work_Leave(5, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,sender,e);
				}
				phdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
			}
		}

		void SlaveDevTabPage_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Only the third mask field has an enter handler; it calls Work_Enter with index 3 under
		/// the same flag.
		/// </summary>
		void ipMaskrdControl3_Enter(object sender, EventArgs e)
		{
			if(doWorkLeaveField == true)
			{
				Work_Enter(3,ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,sender,e);
			}
		}

		/// <summary>
		/// Indexes 4 and 5 are reused for the second address pair, but here they go to the long
		/// Work_Leave overload that also receives the reserve flag.
		/// </summary>
		void ipAddressControl4_Leave(object sender, EventArgs e)
		{
			if(b_tcp_row != null)
			{
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata,sender,e);
				}
			}
			else
			{
				b_tcp_row = phdata.tcp_ip.Newtcp_ipRow();
				b_tcp_row.address = fulladr;
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata,sender,e);
				}
				phdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
			}
		}
		
		void ipAddressControl3_Leave(object sender, EventArgs e)
		{

		}

		void ipAddressControl2_Leave(object sender, EventArgs e)
		{
			if(b_tcp_row != null)
			{
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,5, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata,sender,e);
				}
			}
			else
			{
				b_tcp_row = phdata.tcp_ip.Newtcp_ipRow();
				b_tcp_row.address = fulladr;
				if(doWorkLeaveField == true)
				{
					Work_Leave(ResDevCheckBox.Checked,5, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3,numericUpDown1,numericUpDown2,ipAddressControl4,ipAddressControl2,phdata,sender,e);
				}
				phdata.tcp_ip.Addtcp_ipRow(b_tcp_row);

			}

		}
		void label1_Click(object sender, EventArgs e)
		{

		}
		void DescriptionTextBox_TextChanged(object sender, EventArgs e)
		{
			try{
				// If no devices row matches fulladr, the assignment below throws; the catch logs
				// it and SetChanges is not reached.
				CfgDataSet.devicesRow devrow = phdata.devices.FindByaddress(this.fulladr);
				devrow.Description = DescriptionTextBox.Text;
				SetChanges();
				// добавить в файл журнала
				PelreVikMain.AddUserLogEntry("PHNetFormForm: изменился текст на " + devrow.Description);
			} catch (Exception ex)
			{
				PelreVikMain.AddException(ex);
			}

		}
		void PHNetForm_FormClosing (object sender, FormClosingEventArgs e)
		{
			PelreVikMain.AddUserLogEntry("PHNetForm: PHNetForm_FormClosing");
			// возможно остался не убранный объект
			ClearForFormClosing(DeviceType);
			PelreVikMain.AddUserLogEntry("PHNETForm: Закрытие формы");
			// Dispose is called only when an adapter address is set; with a zero address the form
			// is left to the normal closing path.
			if (modbus_adapter_address != 0) // только для адаптера
			{
				Dispose(true);
			}
		}


		/// <summary>
		/// Диалог с пользователем  при выпоолнени отчетов построитель имени File отчета
		/// </summary>
		private static bool NameFile(string name,ref string flnm )
		{
			// Builds the default folder and file name for the save dialog. Settings folder
			// "Reports" becomes "Reports\", and prefix "Obj_" turns "Zon_all.htm" into
			// "Obj_Zon_all.htm".
			string pthrep = "";
			string defpth = PelreVik.Properties.Settings.Default.ReportPathTextBox;
			string begNme = PelreVik.Properties.Settings.Default.BeginNameReport;
			if(defpth.Length > 0 && defpth[defpth.Length-1] == '\\')
			{
				pthrep = defpth;
			}
			else if(defpth.Length > 0)
			{
				pthrep = defpth + "\\";
			}
			if(begNme.Length> 0)
			{
				name = begNme + name;
			}
			if(File.Exists(pthrep))
			{
				flnm = pthrep + flnm;
			}
			PelreVikMain.AddUserLogEntry(String.Format("PHNetFormm: путь  по умолчагию {0} имя файла отчета  {1}",pthrep,flnm));
			bool rs = true;
			// Whatever flnm held before is replaced by the dialog's result. A null result means
			// the user cancelled, and the method returns false.
			flnm = MainForm.GetTargetFileNameFromUser("html",pthrep,name );
			if(flnm == null)
			{
				rs = false;
			}
			return rs;
		}

		/// <summary>
		/// создание отчета о  зонах
		/// </summary>
		void button2_Click(object sender, EventArgs e)
		{
			// Builds the zone table report. modelabel is appended to the title according to the
			// current ZoneView.
			string modelabel = "";
			string Name = " ТАБЛИЦА ЗОН ";
			string Name2 = " СВОДНАЯ ТАБЛИЦА  ЗОН  <br /> СИСТЕМА  ПОЖАРОТУШЕНИЯ «ПОСЕЙДОН-Н»" ;
			string flname = "Zon_all.htm";
			string flnm = "";
			bool rs = NameFile(flname,ref flnm);
			// An existing file is deleted only after the user agrees; choosing No clears rs, and
			// no report is written.
			if(rs == true && File.Exists(flnm))
			{
				if (System.Windows.Forms.MessageBox.Show("Файл отчета уже существовал, он будет перезаписан. Продолжить ?", "Предупреждение", MessageBoxButtons.YesNo) ==
				    DialogResult.Yes)
				{
					PelreVikMain.AddUserLogEntry(String.Format("Старый файл удален {0}",flnm));
					System.IO.File.Delete(flnm);
				}
				else
				{
					rs = false;
				}
			}
			if( rs == true)
			{
				// A ZoneView value outside the three cases leaves modelabel empty, so the title
				// has no mode word.
				switch(ZoneView)
				{
					case ZONE_VIEWS.ACTIVATIONS_ZONES:
						modelabel = " срабатывания ";
						break;
					case ZONE_VIEWS.BLOCK_ZONES:
						modelabel = " блокировки ";
						break;
					case ZONE_VIEWS.CONTROL_ZONES:
						modelabel = " контроля ";
						break;
				}
				Name = Name + modelabel;

				// Six header columns; every data row below writes six cells, counting the spans.
				string [] lbs = {"Зона","Наименование зоны","Маршрутный адрес","Адреса устройства", "Тип", "Описание адреса"};
				HtmlWrite hr = new HtmlWrite(flnm);
				if (hr.StartDocument(Name) == false)
				{
					MessageBox.Show("Ошибка формирования файла");
					return;
				}
				hr.StartTable(Name2,"#FFFFFF");
				hr.StartRow();
				for(int i = 0; i < 6; i++ )
				{
					hr.WriteCell(lbs[i],HorizontalAlignment.Center,true);
				}
				hr.EndRow();

				// Each list view group becomes a header row: its name in one cell and its header
				// text spanning the other five columns.
				foreach(ListViewGroup group in ZonesListView.Groups)
				{
					// каждая группа
					hr.StartRow();
					hr.WriteCell(group.Name,HorizontalAlignment.Left,false,1,1);
					hr.WriteCell(group.Header,HorizontalAlignment.Left,true,1,5);
					hr.EndRow();
					foreach(ListViewItem item in group.Items)
					{
						// каждое отображение в группе
						ulong sts = (ulong)item.Tag;

						// The tag packs a route address above the low 24 bits and a device address
						// in them. For tag 0x02030A0B0C, romadr is 0x0203 and aduadr 0x0A0B0C,
						// which prints as "10.11.12".
						ulong romadr = sts/0x1000000;
						ulong aduadr = sts%0x1000000;
						// добавим строку
						hr.StartRow();
						hr.WriteCell("",HorizontalAlignment.Left,false,1,2);

						// With adapter 5 and romadr 0x0203 the cell reads "5.2.3". Without an
						// adapter it reads "2.3", romadr 7 gives "7.", and 0 gives an empty cell.
						if(modbus_adapter_address != 0)
						{
							hr.WriteCell(string.Format("{2}.{1}.{0}",
							                           romadr%256,
							                           romadr/256,
							                           modbus_adapter_address),
							             HorizontalAlignment.Left,false,1,1);
						}
						else
						{
							if((romadr/256)!= 0)
							{
								hr.WriteCell(string.Format("{1}.{0}",
								                           romadr%256,
								                           romadr/256),
								             HorizontalAlignment.Left,
								             false,1,1);
							}
							else
							{
								if(romadr != 0)
								{
									hr.WriteCell(string.Format("{0}.",
									                           romadr),
									             HorizontalAlignment.Left,
									             false,1,1);
								}
								else
								{
									hr.WriteCell("",HorizontalAlignment.Left,
									             false,1,1);
								}
							}
						}

						// The type cell keeps only the text of the first sub item up to the first
						// space or comma, so "MT, 3" becomes "MT".
						char[] delims = {' ',','};
						hr.WriteCell(string.Format("{2}.{1}.{0}",
						                           aduadr%256,
						                           (aduadr/256)%256,
						                           (aduadr/256/256)),
						             HorizontalAlignment.Left,
						             false,1,1);
						// сначала тип устройства
						hr.WriteCell(item.SubItems[0].Text.Split(delims)[0],
						             HorizontalAlignment.Left,
						             false,1,1);
						// затем - описание
						hr.WriteCell(item.SubItems[1].Text,HorizontalAlignment.Left,false,1,1);
						hr.EndRow();
					}
				}
				hr.EndTable();
				hr.EndDocument();
			}
		}

		/// <summary>
		/// Builds the device address report with four columns: address, type, description and extra
		/// description.
		/// </summary>
		void button3_Click(object sender, EventArgs e)
		{
			string Name = " ТАБЛИЦА УСТРОЙСТВ ";
			string Name2 = " СВОДНАЯ ТАБЛИЦА  УСТРОЙСТВ  <br /> СИСТЕМА  ПОЖАРОТУШЕНИЯ «ПОСЕЙДОН-Н»" ;
			string flname = "Adres_all.htm";
			string flnm = "";
			bool rs = NameFile(flname,ref flnm);
			if(rs == true && File.Exists(flnm))
			{
				if (System.Windows.Forms.MessageBox.Show("Файл отчета уже существовал, он будет перезаписан. Продолжить ?", "Предупреждение", MessageBoxButtons.YesNo) ==
				    DialogResult.Yes)
				{
					PelreVikMain.AddUserLogEntry(String.Format("Старый файл удален {0}",flnm));
					System.IO.File.Delete(flnm);
				}
				else
				{
					rs = false;
				}
			}
			if( rs == true)
			{
				string [] lbs = {"Адреса устройства", "Тип", "Описание адреса","Дополнительное описание адреса"};
				HtmlWrite hr = new HtmlWrite(flnm);
				if (hr.StartDocument(Name) == false)
				{
					MessageBox.Show("Ошибка формирования файла");
					return;
				}
				hr.StartTable(Name2,"#FFFFFF");
				hr.StartRow();
				for(int i = 0; i < 4; i++ )
				{
					hr.WriteCell(lbs[i],HorizontalAlignment.Center,true);
				}
				hr.EndRow();
				// могут адаптеры ВСЕГДА модбас
				CfgDataSet.modbus_adapterRow[] mbds = (CfgDataSet.modbus_adapterRow[])DeviceData.modbus_adapter.Select(GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeSmall),"address ASC");
				// The first adapter row, in ascending address order, is written as its own row,
				// and its address becomes the prefix for every following row. With no adapter rows
				// the prefix stays 0 and is omitted.
				ulong ddress = 0;
				if(mbds.Length >0)
				{
					ddress = mbds[0].address;
					hr.StartRow();
					hr.WriteCell(string.Format("{0}",ddress),HorizontalAlignment.Left,false,1,1);
					hr.WriteCell(string.Format("{0}",mbds[0].type),HorizontalAlignment.Left,false,1,1);
					hr.WriteCell(string.Format("{0}",""),HorizontalAlignment.Left,false,1,1);
					hr.WriteCell(string.Format("{0}","",""),HorizontalAlignment.Left,false,1,1);
					hr.EndRow();
				}
				CfgDataSet.devicesRow[] devrows = null;
				// на случай измененияя адреса адаптера предопределим значения адаптера

				devrows = (CfgDataSet.devicesRow[])DeviceData.devices.Select(GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeSmall));

				// Each top-level device row starts a depth-first walk that also writes its sub
				// devices and child devices.
				foreach (CfgDataSet.devicesRow devrow in devrows)
				{
					AddDevInOutRow(hr, ddress, devrow);
				}
				hr.EndTable();
				hr.EndDocument();
			}
		}

		/// <summary>
		/// Writes one device row, then any loop sub devices, then recurses into child device rows,
		/// so the table comes out in pre-order. It returns the query string used to find the
		/// children.
		/// </summary>
		string AddDevInOutRow(HtmlWrite hr, ulong AdapterAddress, CfgDataSet.devicesRow devrow)
		{
			string s = "";

			string desc="";
			// The description column comes from the map table for the four module types and from
			// the bus table for the two pump station types. Other types get an empty description.
			DEVICES t = ZBUS.ZBUSBase.GetCodeByTypeString(devrow.type);
			switch(t)
			{
				case DEVICES.FEM_GAS:
				case DEVICES.FEM_WATER:
				case DEVICES.FEM_FOAM:
				case DEVICES.FEM_STORY:
				{
					CfgDataSet.ph_maptRow maprow = DeviceData.ph_mapt.FindByaddress(devrow.address);
					if(maprow != null)
					{
						desc = maprow.text;
					}
				}
					break;
				case DEVICES.PUMP_STATION_6:
				case DEVICES.PUMP_STATION_3:
				{
					CfgDataSet.ph_bunsRow bnsrow = DeviceData.ph_buns.FindByaddress(devrow.address);
					if(bnsrow != null)
					{
						desc = bnsrow.text ;
					}
				}
					break;
				case DEVICES.ZEUS_RELAY_BOARD_8:
				case DEVICES.ZEUS_LOCAL_PANEL:
				case DEVICES.PDP8_PANEL:
					break;
				case DEVICES.FEM_AUTONOMOUS:
					break;
			}
			AddOneRowInOutTable(hr,AdapterAddress,devrow.address,devrow.type, desc ,devrow.Description);
			// The type string is parsed a second time here. Only that one device type has sub
			// device rows listed under it.
			DEVICES devtype = ZBUS.ZBUSBase.GetCodeByTypeString(devrow.type);
			if(devtype == DEVICES.HOCHIKI_LC)
			{
				// если есть, то подобавлять выносное описание устройства хоккиночное
				CfgDataSet.ph_lcRow lcrow= DeviceData.ph_lc.FindByaddress(devrow.address);
				if(lcrow != null)
				{
					CfgDataSet.hochiki_devicesRow[] hdevrrows = lcrow.Gethochiki_devicesRows();
					if(hdevrrows != null)
					{
						foreach(CfgDataSet.hochiki_devicesRow hdevrow in hdevrrows)
						{
							// A sub device's address is built as lc_address*256 + hdev_adr; for
							// example, lc_address 3 with hdev_adr 17 gives 785.
							AddOneRowInOutTable(hr,AdapterAddress,hdevrow.lc_address*256+hdevrow.hdev_adr,hdevrow.type,"","");
						}

					}
				}
			}

			// если есть дети то и их добавить
			s = GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeChildrn,devrow ,0);
			// Children are found by a query built from the parent row and go through this same
			// method, so nesting of any depth is written.
			CfgDataSet.devicesRow[] drs = (CfgDataSet.devicesRow[])DeviceData.devices.Select(s);
			if(drs!=null)
			{
				foreach(CfgDataSet.devicesRow cdr in drs)
				{
					AddDevInOutRow(hr,AdapterAddress,cdr);
				}


			}
			return s;
		}
		/// <summary>
		/// добавление в таблицу отчета в строку с проверкой заводимых
		/// </summary>
		static void AddOneRowInOutTable(HtmlWrite hr, ulong AdapterAddress, ulong adrDev,string typS, string NameS,string NameDopS)
		{
			// делается читаемый вид интерфейсного адреса
			StringBuilder outadrStr = new StringBuilder();
			// The address text starts with the adapter address and a dot only when the adapter
			// address is nonzero.
			if(AdapterAddress != 0)
			{
				outadrStr.AppendFormat("{0}.",AdapterAddress);
			}
			// Address bytes are printed from the highest index down, and leading zero bytes are
			// skipped. r = {12,3,0,0} with adapter 5 gives "5.3.12.", and a zero after the first
			// printed byte is kept. The trailing dot stays.
			byte[] r = StaticFunction.getAddressFields(adrDev);
			bool isstarted = false;
			if(r != null)
			{
				for(int i = r.Length-1; i >= 0 ; i--)
				{
					if(isstarted || r[i] != 0)
					{
						outadrStr.AppendFormat("{0}.",r[i]);
						isstarted = true;
					}
				}

			}
			hr.StartRow();
			hr.WriteCell(outadrStr.ToString(),HorizontalAlignment.Left,false,1,1);
			hr.WriteCell(typS,HorizontalAlignment.Left,false,1,1);
			hr.WriteCell(NameS,HorizontalAlignment.Left,false,1,1);
			hr.WriteCell(NameDopS,HorizontalAlignment.Left,false,1,1);
			hr.EndRow();
		}

		/// <summary>
		/// Reads a configuration file chosen by the user and either creates a device from it or
		/// sends its contents as commands. If the dialog returns null, nothing is done.
		/// </summary>
		void loadLcp_Click(object sender, EventArgs e)
		{
			string pthDef = PelreVik.Properties.Settings.Default.ConfigPathLCD;

			string flname = StaticFunction.GetKchUFileNameFromUser(pthDef);
			bool ok = true;
			
			PelreVik.Classes.KchUDataItem kdi = null;
			// проверить можно ил конфигурация в каталог прописываемого устрйства
			if(flname != null)
			{
				try
				{
					// The log text starts with fulladr in hex and gets one entry for each unit
					// record read.
					StringBuilder dbgadr = new StringBuilder(string.Format("Прочитано для {0:x} из {1}",this.fulladr,flname));
					kdi = new PelreVik.Classes.KchUDataItem();
					using (FileStream fs = new FileStream(flname,FileMode.Open,FileAccess.Read))
					using (BinaryReader br = new BinaryReader(fs))
					{
					// File layout: two address bytes, a 16-bit CRC and a count byte, then count
					// records of 7 bytes each. Count 2 therefore needs 5 + 14 = 19 bytes, and a
					// shorter file throws and ends with ok false.
					kdi.KAddress = br.ReadByte();
					kdi.KAUAddress = br.ReadByte();
					kdi.CRC = br.ReadUInt16();
					byte cnt = br.ReadByte();
					for(int i = 0; i < cnt; i++)
					{
						AUUnicodDataItem auitem = new AUUnicodDataItem();
						auitem.AU_Address = br.ReadByte();
						byte auTpByte = br.ReadByte();
						auitem.AU_Type = (UNITESTDEVICES)auTpByte;
						auitem.AU_ID = br.ReadUInt16();
						auitem.AU_Reserve = br.ReadByte();
						auitem.AU_CRC= br.ReadByte();
						auitem.AU_Data = br.ReadByte();
						kdi.auLst.Add(auitem);
						dbgadr.AppendFormat(" i {0} adr {1} t {2} {3} ID {4} reserv {5} CRC {6} data {7}",i,auitem.AU_Address, auTpByte, auitem.AU_Type, auitem.AU_ID, auitem.AU_Reserve, auitem.AU_CRC, auitem.AU_Data);
					}
					}
					PelreVikMain.AddUserLogEntry(dbgadr.ToString());
				} catch(Exception ex)
				{
					PelreVikMain.AddException(ex);
					ok = false;
				}
				// A failed read shows this message; the else branch below is also reached because
				// ok is false.
				if(!ok)
				{
					// ошибка интеллектуального ввода
					System.Windows.Forms.MessageBox.Show(this,String.Format("Не удается  получить необходимую  информацию. \nВозможно открыт не тот файл конфигурации."),
					                                     "Внимание",
					                                     MessageBoxButtons.OK,
					                                     MessageBoxIcon.Error);

				}
				if(ok && kdi != null)  //
				{
					// можно ли создать
					int created  = StaticFunction.CanAddDeviceKchU(this,DeviceData,kdi,fulladr,DeviceType);
					// Only results 0 and 7 continue. -1 adds the parent address and type to the
					// error text, and any other value shows only the generic error.
					if(created==0 || created == 7)
					{
						// A zero KAddress means a new device is created at the form's address; a
						// nonzero one means the file's content goes to the panel as a command
						// list.
						if(kdi.KAddress == 0)
						{
							CfgDataSet.devicesRow drdev = CreateNewUDevice(kdi);
							if(drdev != null)
							{
								// формируется фиктивная панель на случай отработки тезе команд
								SlaveDevicePanel.DrawOnly = true;
								// на ее внутреннюю картинку - выделение ячейки по типу рисуется
								DevicePictureBox devpb  = new DevicePictureBox(kdi.KAUAddress);
								// The picture box gets a device type only if the new row is still
								// attached to a table and not deleted.
								if((drdev.RowState != DataRowState.Detached)&& (drdev.RowState != DataRowState.Deleted))
								{
									devpb.DeviceType = ZBUS.ZBUSBase.GetCodeByTypeString(drdev.type);
								}
								// A left click on the temporary picture box is simulated while
								// DrawOnly is true. DrawOnly is reset right after, so later real
								// clicks behave normally.
								SlaveDevicePanel.devpb_MouseClick(devpb,new MouseEventArgs(MouseButtons.Left,1,0,0,0));
								
								SlaveDevicePanel.DrawOnly = false;
							}
						}
						else
						{
							// KAU или что-то подключено к контроллеру
							// все переходят на командный фрейм
							if(created==0)
							{
								// повтор просто выдача комманд
								DevicePanel_DeviceAction(this.SlaveDevicePanel, kdi.KAddress, DevicePanel.DeviceActions.DO_COMMAND_LIST,kdi);
							}
							else if(created == 7)
							{
								// Result 7 chooses the command list action that also deletes;
								// result 0 sends the command list alone.
								DevicePanel_DeviceAction(this.SlaveDevicePanel, kdi.KAddress, DevicePanel.DeviceActions.DO_COMMAND_LIST_AND_DELETE,kdi);
							}


						}
					}
					else
					{
						StringBuilder outeds = new StringBuilder(String.Format("Не удается  создать затребованное устройство. "));
						if(created == -1)
							outeds.AppendFormat(" \n Не правильные параметры- адрес {0:x} тип {1} родительского устройства",this.fulladr,ZBUSBase.GetTypeStringByCode(this.DeviceType));
						outeds.AppendFormat(" \n Возможно открыт не тот файл конфигурации.");
						System.Windows.Forms.MessageBox.Show(this,outeds.ToString(),
						                                     "Внимание",
						                                     MessageBoxButtons.OK,
						                                     MessageBoxIcon.Error);
						
					}
				}
				else
				{
					// Reached when the read failed or no data item exists, and shows the generic
					// creation error.
					System.Windows.Forms.MessageBox.Show(this,String.Format("Не удается  создать затребованное устройство. \nВозможно открыт не тот файл конфигурации."),
					                                     "Внимание",
					                                     MessageBoxButtons.OK,
					                                     MessageBoxIcon.Error);

				}
			}



		}
		// создание из меню по исходному устройствуБ адрес, (adr и ъype заполнены)
		CfgDataSet.devicesRow CreateNewUDevice(KchUDataItem item)
		{
			// Returns the new devices row, or null if adding it threw.
			DevicePanel devpn = this.SlaveDevicePanel;

			ulong adr = item.KAUAddress; // летит USB
			// The number in AddressNumericUpDown forms the high byte and KAUAddress the low byte;
			// value 4 with KAUAddress 9 gives 0x0409, which is 1033.
			adr += (ulong)((int)AddressNumericUpDown.Value << 8);
			CfgDataSet.devicesRow devicebase = null;
			try
			{
				// If this returns null, the log line below throws, the error is logged and null is
				// returned, but SetChanges has already run.
				devicebase = StaticFunction.AddKchUInDataSet(phdata,item,devpn,adr);
				this.SetChanges();
				// добавить в файл журнала
				PelreVikMain.AddUserLogEntry("PHNetForm: создано устройство " + devicebase.type + " по адресу " + devicebase.address.ToString());
			} catch (Exception ex)
			{
				PelreVikMain.AddUserLogEntry("PHNetForm: устройство не может быть создано  ");
				PelreVikMain.AddException(ex);
			}
			return devicebase;
		}
		// кнопки выбора вида отображения списка зон
		void ModificationComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			
		}
	}
}
