/*
 * Builds jagged byte arrays (block, then sub-block, then bytes) that hold device configurations
 * for writing. Each array is filled from rows of a CfgDataSet: a MODBUS adapter, a Hochiki loop, a
 * Unitest loop, or a BUNS unit. Each method looks up its main row by address and then fills fixed
 * byte positions from related child rows. Sub-blocks with no data stay null. When the main row is
 * missing, the adapter method logs and throws, while the other three return null. The methods
 * share no state; they only call the type, notice and parity code helpers and the user log.
 */
using System;


using System.Text;


using System.Data;

using PelreVik;

namespace ZBUS {
	/// <summary>
	/// Содержит набор статических методов, ответственных за формирование конфигурационных массивов
	/// </summary>

	public sealed partial class ZBUSBase {

		/// <summary>
		/// Возвращает конфигурацию адаптера для записи
		/// </summary>
		/// <param name="srvdata">Датасет</param>
		/// <param name="address">Адрес адаптера</param>
		/// <returns></returns>
		public static byte[][][] GetConfigAdapterMBRW( PelreVik.CfgDataSet srvdata, ulong address ) {
			// The result's block 1 holds technical settings for the adapter and port 2. Block 2
			// holds a table of Modbus device types for port 2. Block 3+address holds a header and
			// zone codes for each port 2 device.
			string filter = "";
			/*!< фильтр для выборки */
			byte[][][] res = null;
			/*!<Результат построения  */
			PelreVik.CfgDataSet.devicesRow[] pDvScr;
			/*!< центральное устройство (только для для адаптера ШС) */
			PelreVik.CfgDataSet.modbus_adapterRow pAdScr = srvdata.modbus_adapter.FindByaddress( address );
			// These are all Modbus devices of this adapter, sorted by port and then address. Both
			// port 2 passes below iterate over this same array.
			PelreVik.CfgDataSet.modbus_devicesRow[] pMdScr = ( PelreVik.CfgDataSet.modbus_devicesRow[] ) srvdata.modbus_devices.Select( "adapter_address = " + address.ToString(), "port ASC, address ASC" );
			// Adapter addresses below 256 are handled as ShS adapters. Higher addresses select
			// central panels by type instead of by adapter.
			bool isShs = address < 256 ? true : false;
			// A missing adapter row is logged and then thrown as an exception, so callers never
			// get null from this method.
			if ( pAdScr == null ) { 
				// должен быть тип адаптера, без него опрашивать нельзя!
				res = null;
				PelreVik.PelreVikMain.AddUserLogEntry( string.Format( "Нет данных по адаптеру " ) );
				throw new System.Exception();
			}
			PelreVik.PelreVikMain.AddUserLogEntry( string.Format( "адаптер {0} тип {1}  порт 2  {2} {3} {4} {5} {6} порт3 {7} {8} {9} {10} {11}",
				pAdScr.address, pAdScr.type, pAdScr.port2_enable, pAdScr.port2_mode, pAdScr.port2_parity, pAdScr.port2_rate, pAdScr.port2_rejim, pAdScr.port3_enable, pAdScr.port3_mode, pAdScr.port3_parity, pAdScr.port3_rate, pAdScr.port3_rejim ) );

			if ( pMdScr != null ) { PelreVik.PelreVikMain.AddUserLogEntry( string.Format( "Число устройств всего {0}", pMdScr.Length ) ); }
			// For an ShS adapter, this selects its own devices with addresses 1..255. Otherwise it
			// selects every device of the seven listed panel types in that address range,
			// whichever adapter they belong to.
			if ( isShs ) {
				//полинг ShS
				filter = "adapter_address = " + address.ToString() + " AND (address < 256) AND (address > 0) ";
				pDvScr = ( PelreVik.CfgDataSet.devicesRow[] ) srvdata.devices.Select( filter, "address ASC" );
			}
			else {
				//филтры по аппаратурам 
				filter = string.Format( " (address < 256) AND (address > 0) AND  ( type='{0}' OR type='{1}' OR type='{2}'  OR type='{3}' OR type='{4}' OR type='{5}' OR type='{6}')",
					GetTypeStringByCode( DEVICES.PH_PANEL ),
					GetTypeStringByCode( DEVICES.PHE_PANEL ),
					GetTypeStringByCode( DEVICES.ZEUS_PANEL ),
					GetTypeStringByCode( DEVICES.PHE_C_PANEL ),
					GetTypeStringByCode( DEVICES.PH_C_PANEL ),
					GetTypeStringByCode( DEVICES.PHE_E_PANEL ),
					GetTypeStringByCode( DEVICES.PH_E_PANEL ) );
				pDvScr = ( PelreVik.CfgDataSet.devicesRow[] ) srvdata.devices.Select( filter, "address ASC" );
			}



			if ( pDvScr == null ) { //центрального устройства нет
				res = null;
				PelreVik.PelreVikMain.AddUserLogEntry( string.Format( " для адаптеру не смогли определить центрального устройства" ) );
				throw new System.Exception();
			}
			//определим технологический адрес адаптера 
			byte[] bAdrTech = StaticFunction.getAddressFields( address );
			string strPort;
			// kp 0 checks port 2 and kp 1 checks port 3. A Master port with no devices only
			// produces a log entry and leaves the result unchanged. Port 3 settings are logged
			// above but not encoded anywhere in the array.
			for ( int kp = 0; kp < 2; kp++ ) {
				if ( ( pAdScr.port2_enable && pAdScr.port2_mode == "Master" && kp == 0 ) ||
					( pAdScr.port3_enable && pAdScr.port3_mode == "Master" && kp == 1 ) ) {
					if ( kp == 0 ) { strPort = "Порт2"; } else { strPort = "Порт3"; }
					string filter2;
					filter2 = string.Format( " adapter_address = {0} AND port = '{1}'", address, strPort );
					PelreVik.CfgDataSet.modbus_devicesRow[] prow = ( PelreVik.CfgDataSet.modbus_devicesRow[] ) srvdata.modbus_devices.Select( filter2 );
					if ( prow == null || prow.Length == 0 ) {
						PelreVik.PelreVikMain.AddUserLogEntry( string.Format( "для режима Master нет устройства для  UART {0} ", kp + 2 ) );
					}
				}
			}
			/*  заполним конфигурационную таблицу */
			res = new byte[132][][];
			for ( int i = 0; i < 131; i++ ) { res[i] = null; }
			//адаптер второго порта
			if ( pMdScr != null && pMdScr.Length > 0 && pAdScr.port2_enable && ( pAdScr.port2_mode == "Master" ) ) {
				// Four blocks of 32 type codes cover Modbus addresses 1..128. For example, address
				// 1 goes to block 0, index 0, and address 33 goes to block 1, index 0. Any address
				// above 128 would index past the four blocks.
				res[2] = new byte[4][];
				byte blNum;
				byte numInBl;
				foreach ( PelreVik.CfgDataSet.modbus_devicesRow lrow in pMdScr ) {
					// Devices at address 0 and devices on other ports are skipped here and in the
					// second pass.
					if ( lrow.address == 0 || lrow.port != "Порт2" )continue;
					blNum = ( byte ) ( ( lrow.address - 1 ) / 32 );
					numInBl = ( byte ) ( ( lrow.address - 1 ) % 32 );
					if ( res[2][blNum] == null ) res[2][blNum] = new byte[32];
					res[2][blNum][numInBl] = ( byte ) MODBUS.MODBUSBase.GetCodeByTypeStringM( lrow.type );
				}
				//ограничения
				foreach ( PelreVik.CfgDataSet.modbus_devicesRow lrow in pMdScr ) {
					if ( lrow.address == 0 || lrow.port != "Порт2" )continue;
					// Each device block has 66 sub-blocks. Sub-block 0 is the header, 2..33 hold
					// input codes and 34..65 hold output codes, with 32 zones in each sub-block.
					// For example, zone 40 gives blNum2 = 1 and numInBl2 = 8, so its input code
					// goes to sub-block 3 and its output code to sub-block 35.
					if ( res[3 + lrow.address] == null ) res[3 + lrow.address] = new byte[66][];
					string filterb;
					filterb = string.Format( "address={0} AND adapter_address={1} AND port='{2}'", lrow.address, lrow.adapter_address, lrow.port );

					PelreVik.CfgDataSet.modbus_filter_zoneRow[] foundZone =
						( PelreVik.CfgDataSet.modbus_filter_zoneRow[] ) srvdata.modbus_filter_zone.Select( filterb, "number ASC" );
					// The 32-byte header layout: bytes 0-1 hold zone_address_table low byte first
					// (300 becomes 44, 1), bytes 2-21 hold the name, byte 22 holds
					// state_address_table, and bytes 23-24 hold state_numreg_table low byte first.
					res[3 + lrow.address][0] = new byte[32];
					for ( int ki = 0; ki < 32; ki++ ) { res[3 + lrow.address][0][ki] = 0; }
					res[3 + lrow.address][0][0] = ( byte ) ( lrow.zone_address_table % 256 );
					res[3 + lrow.address][0][1] = ( byte ) ( lrow.zone_address_table / 256 );
					byte[] tmp1;
					tmp1 = StaticFunction.GetTextString( lrow.name );
					int ml;
					ml = 20;
					// A name is truncated to 20 bytes. A shorter name leaves the rest of the field
					// zero.
					if ( tmp1.Length < ml ) { ml = tmp1.Length; }
					if ( tmp1 != null && tmp1.Length > 0 ) Array.Copy( tmp1, 0, res[3 + lrow.address][0], 2, ml );
					res[3 + lrow.address][0][22] = ( byte ) lrow.state_address_table;
					res[3 + lrow.address][0][23] = ( byte ) ( lrow.state_numreg_table % 256 );
					res[3 + lrow.address][0][24] = ( byte ) ( lrow.state_numreg_table / 256 );

					if ( foundZone != null && foundZone.Length > 0 ) {
						foreach ( PelreVik.CfgDataSet.modbus_filter_zoneRow lrrow in foundZone ) {
							int blNum2 = lrrow.number / 32;
							int numInBl2 = lrrow.number % 32;

							if ( lrrow.InModBus ) {
								if ( res[3 + lrow.address][blNum2 + 2] == null ) { res[3 + lrow.address][blNum2 + 2] = new byte[32]; }
								res[3 + lrow.address][blNum2 + 2][numInBl2] = lrrow.InModCod;
							}
							if ( lrrow.OutModBus ) {
								if ( res[3 + lrow.address][blNum2 + 2 + 32] == null ) { res[3 + lrow.address][blNum2 + 2 + 32] = new byte[32]; }
								res[3 + lrow.address][blNum2 + 2 + 32][numInBl2] = lrrow.OutModCod;
							}
						}
					}
				}
			}
			// Five sub-blocks are allocated, but only sub-blocks 0 and 2 are filled below.
			res[1] = new byte[5][];

			//Технические устройства
			{
				int strt, end;
				// Pass i = 0 creates the 2-byte sub-block 0, and pass i = 1 creates the 6-byte
				// sub-block 2, both zeroed first.
				for ( int i = 0; i < 2; i++ ) {
					if ( i == 0 ) {
						strt = 0; end = 2;
					}
					else {
						strt = 2; end = 6;
					}
					res[1][strt] = new byte[end];
					for ( int j = 0; j < end; j++ ) {
						res[1][strt][j] = 0;
					}
					switch ( strt ) {
					case 0:
						// Both branches write the same bytes: adapter type 2, then the first
						// technical address byte.
						if ( address < 256 ) {
							//shs адаптер тип адаптера 2 адаптер Номер адаптера
							res[1][0][0] = 2;
							res[1][0][1] = bAdrTech[0];
						}
						else {
							//pu_zone
							res[1][0][0] = 2;
							res[1][0][1] = bAdrTech[0];
						}
						break;
					case 2:
						// A disabled port 2 leaves all six bytes zero. For an enabled port, mode
						// Master gives 5 and Slave gives 4, and any other mode string leaves 0.
						if ( !pAdScr.port2_enable ) {
							res[1][2][0] = 0;
						}
						else {
							if ( pAdScr.port2_mode.CompareTo( "Master" ) == 0 ) res[1][2][0] = 5;
							if ( pAdScr.port2_mode.CompareTo( "Slave" ) == 0 ) res[1][2][0] = 4;
							res[1][2][1] = ( byte ) pAdScr.port2_TypLine;
							// Baud rates 4800, 9600 and 19200 map to codes 1, 2 and 3. Any other
							// rate gives 0.
							switch ( pAdScr.port2_rate ) {
							case 4800: res[1][2][2] = 1; break;
							case 9600: res[1][2][2] = 2; break;
							case 19200: res[1][2][2] = 3; break;
							default: res[1][2][2] = 0; break;
							}
							res[1][2][3] = pAdScr.port2_DataBits;
							res[1][2][4] = ( byte ) MODBUS.MODBUSBase.GetCodeByParityStringM( pAdScr.port2_parity );
							res[1][2][5] = pAdScr.port2_StopBits;
						}
						break;
					default:
						break;
					};

				}

				return res;
			}
		}
		/// <summary>
		/// Возвращает конфигурацию ЛР Хoчики для записи
		/// </summary>
		/// <param name="srvdata">Датасет</param>
		/// <param name="devrow">Строка устройства</param>
		/// <returns></returns>
		public static byte[][][] GetConfigHochiki_LC( PelreVik.CfgDataSet srvdata, PelreVik.CfgDataSet.devicesRow devrow ) {
			ulong id, hdev;
			byte[] bBody;
			// Block 0 stays null. Blocks 1..3 hold I/O records indexed by io_number, and blocks
			// 4..6 hold output zone masks at io_number+3. Every block has 127 slots indexed by
			// hdev_adr-1, so device addresses run 1..127.
			byte[][][] res = new byte[6][][];
			// резервируем массивы под реперные места конфигурационного блока
			for ( id = 1; id <= 5; id++ ) {
				res[id] = new byte[127][];
			}
			//Получаем конфигурашку
			CfgDataSet.ph_lcRow lcpanel = srvdata.ph_lc.FindByaddress( devrow.address );
			if ( lcpanel != null ) {
				CfgDataSet.hochiki_devicesRow[] devrows = lcpanel.Gethochiki_devicesRows();
				foreach ( CfgDataSet.hochiki_devicesRow dev in devrows ) {
					CfgDataSet.hochiki_ioRow[] iorows = dev.Gethochiki_ioRows();
					// A device may have at most three I/O rows. Any more rows throws and aborts
					// the whole configuration.
					if ( iorows.Length > 3 ) { throw new Exception( "Неверный формат входных данных" ); }
					foreach ( CfgDataSet.hochiki_ioRow ior in iorows ) {
						byte ionum = ( byte ) ior.io_number;
						hdev = ior.hdev_adr - 1;
						if ( res[ionum][hdev] == null ) { res[ionum][hdev] = new byte[32]; }
						// The 32-byte record layout: 0 is the type, 1 the zone, 2 the flags, 3 and
						// 4 the activation and deactivation notices, 5 the threshold, 6 the
						// gradient, 7-26 the text, 27 the delay and 28 the duration.
						res[ionum][hdev][0] = ( byte ) HOCHIKIBase.GetCodeByTypeString( dev.type );
						res[ionum][hdev][1] = ( byte ) ior.zone;
						// In the flag byte, bit 0 is the reask setting and bit 1 marks an output.
						// A reasking output therefore gives 3.
						if ( ior.reask ) {
							res[ionum][hdev][2] = 1;
						}
						else {
							res[ionum][hdev][2] = 0;
						}
						if ( !ior.isinput ) {
							res[ionum][hdev][2] += 2;
						}
						res[ionum][hdev][3] = ( byte ) GetCodeByNoticeString( ior.act_condition );
						res[ionum][hdev][4] = ( byte ) GetCodeByNoticeString( ior.deact_condition );
						// For the listed type codes, a nonzero deactivation condition is logged
						// and forced to 0 before it is written.
						if ( ( int ) res[ionum][hdev][4] != 0 ) {
							switch ( res[ionum][hdev][0] ) {
							case 0xD8:
							case 0x88:
							case 0x98:
							case 0xA8:
							case 0x00:
							case 0x15:
							case 0x19:
								Fenralin.Logging.Log.Add( string.Format( "==WARNING== Для типа {0:x} сброшено условие деактивации ", res[ionum][hdev][0] ) );
								res[ionum][hdev][4] = 0;
								break;
							}
						}
						res[ionum][hdev][5] = HOCHIKIBase.EncodeSensorThreshold( ( HOCHIKIDEVICES ) res[ionum][hdev][0], ior.treshold );//порог для HochikiDevice is SENSOR
						res[ionum][hdev][6] = HOCHIKIBase.EncodeSensorGradient( ( HOCHIKIDEVICES ) res[ionum][hdev][0], ior.gradient );//градиент для HochikiDevice is SENSOR
						// The text is converted from UTF-16 to single-byte code page 1251 and
						// copied from byte 7. The copy length is the character count of ior.text.
						bBody = System.Text.Encoding.Convert( System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding( 1251 ), System.Text.Encoding.Unicode.GetBytes( ior.text ) );
						Array.Copy( bBody, 0, res[ionum][hdev], 7, ior.text.Length );
						res[ionum][hdev][27] = ( byte ) ior.delay;
						//Согласно ПО "Глобус" задержка приводится в кванты по пять секунд, для невколько раз повторяемых событий используется 2 минуты независимо от выставленного значения
						res[ionum][hdev][28] = ( byte ) ( ior.duration / 5 );
						if ( !ior.isinput ) {
							CfgDataSet.hochiki_zonesRow[] zsrows = ior.Gethochiki_zonesRows();
							// For outputs only, each linked zone z sets bit z%8 of byte z/8 in the
							// mask block three places above the record. For example, zone 13 sets
							// 0x20 in byte 1.
							ionum += 3;
							foreach ( CfgDataSet.hochiki_zonesRow zsr in zsrows ) {
								byte numReg = ( byte ) ( zsr.zone_number / 8 );
								byte numBit = ( byte ) ( zsr.zone_number % 8 );
								//выстраиваем инфу о выходе 
								if ( res[ionum][hdev] == null ) { res[ionum][hdev] = new byte[32]; }
								res[ionum][hdev][numReg] |= ( byte ) ( 1 << numBit );
							}
						}
					}//devrow iorows

				}//lcpanes devrows

			}
			else {
				// With no ph_lc row for the device address, the method returns null instead of an
				// array.
				res = null;
			}
			return res;
		}

		/// <summary>
		/// Возвращает конфигурацию ЛР Unitest для записи
		/// </summary>
		/// <param name="srvdata">Датасет</param>
		/// <param name="devrow">Строка устройства</param>
		/// <returns></returns>
		public static byte[][][] GetConfigUnitest_LC( PelreVik.CfgDataSet srvdata, PelreVik.CfgDataSet.devicesRow devrow ) {
			ulong hdev;
			byte[] bBody;
			// Block 1 holds the device table and the loop CRC, and block 2 holds adjacent-device
			// bytes. I/O records sit at io_number+2 and zone masks three blocks higher, together
			// filling blocks 3..7.
			byte[][][] res = new byte[8][][];

			CfgDataSet.pu_lcRow pu_lcrow = srvdata.pu_lc.FindByaddress( devrow.address );
			CfgDataSet.unitest_deviceRow[] devrows = pu_lcrow != null ? pu_lcrow.Getunitest_deviceRows() : null;
			if ( pu_lcrow != null ) {
				res[1] = new byte[27][];
				int kol = 0;
				if ( devrows != null && devrows.Length > 0 ) {
					// kol is the number of 30-byte sub-blocks needed for five 6-byte entries each.
					// For example, 12 devices give (11)/5+1 = 3 sub-blocks, and the last three
					// entry slots of sub-block 2 are filled with 0xFF.
					kol = ( devrows.Length - 1 ) / 5 + 1;
					for ( int i0 = 0; i0 < kol; i0++ ) {
						res[1][i0] = new byte[30];
						for ( int j = 0; j < 5; j++ ) {
							int retInd = i0 * 5 + j;
							if ( retInd >= devrows.Length ) {
								//если данных у нас нет тогда заполняем ff ff
								for ( int dl = 0; dl < 6; dl++ ) {
									res[1][i0][j * 6 + dl] = 0xFF;
								}
							}
							else {
								// Each entry holds hdev_adr, the type code, sn_num low byte first,
								// a zero byte, and the device CRC.
								res[1][i0][j * 6] = ( byte ) ( devrows[retInd].hdev_adr );
								res[1][i0][j * 6 + 1] = ( byte ) UNITESTBase.GetCodeByTypeString( devrows[retInd].type );
								res[1][i0][j * 6 + 2] = ( byte ) ( devrows[retInd].sn_num % 256 );//LSB first
								res[1][i0][j * 6 + 3] = ( byte ) ( devrows[retInd].sn_num / 256 );
								res[1][i0][j * 6 + 4] = 0;
								res[1][i0][j * 6 + 5] = devrows[retInd].CRC;
							}
						}
					}//i0 
				}
				// Sub-block 26 holds the loop row's CRC, low byte first.
				res[1][26] = new byte[2];
				res[1][26][0] = ( byte ) ( pu_lcrow.CRC % 256 );
				res[1][26][1] = ( byte ) ( pu_lcrow.CRC / 256 );

				res[2] = new byte[1][];
				if ( pu_lcrow != null ) {
					// The value 0xFF in R1 means no adjacent device. R2 and R3 stay 0xFF unless a
					// neighbor is resolved.
					byte R1num1 = 0xFF, R2num2 = 0xFF, R3num3 = 0xFF;
					try {
						if ( pu_lcrow.reservAddress != 0 ) {
							// If reading reservAddress throws, it is reset to 0, so the neighbor
							// search below is skipped.
							R1num1 = ( byte ) ( pu_lcrow.reservAddress % 256 );//Этап1: СУР расчитывает приоритетного старшего смежного устройтва
						}
					}
					catch ( Exception ) {
						pu_lcrow.reservAddress = 0;
					}
					//-----------------------------
					// Ищем смеженое устройство 
					if ( pu_lcrow.reservAddress != 0 ) {
						CfgDataSet.pu_lcRow sec_row = srvdata.pu_lc.FindByaddress( pu_lcrow.reservAddress );
						if ( sec_row != null ) {
							byte prvMsbDev = 0;
							byte prvLsbDev = 0;
							byte lastMsbDev = 0;
							byte lastLsbDev = 0;
							// Each address is split on address/256. A quotient below 0x100 becomes
							// the MSB with LSB 0. Otherwise the quotient's low byte is the LSB and
							// its high part is the MSB. For example, 0x030500 gives LSB 5 and MSB
							// 3, while 0x0400 gives MSB 4 and LSB 0.
							if ( devrow.address / ( ( 0x100 ) ) < 0x100 ) {
								prvLsbDev = 0;
								prvMsbDev = ( byte ) ( devrow.address / ( ( 0x100 ) ) );
							}
							else {
								prvLsbDev = ( byte ) ( ( devrow.address / ( 0x100 ) ) % ( 0x100 ) );
								prvMsbDev = ( byte ) ( ( devrow.address / ( 0x100 ) ) / ( 0x100 ) );
							}
							//-----------------
							if ( pu_lcrow.reservAddress / ( ( 0x100 ) ) < 0x100 ) {
								lastLsbDev = 0;
								lastMsbDev = ( byte ) ( pu_lcrow.reservAddress / ( 0x100 ) );
							}
							else {
								lastLsbDev = ( byte ) ( ( pu_lcrow.reservAddress / ( 0x100 ) ) % ( 0x100 ) );
								lastMsbDev = ( byte ) ( ( pu_lcrow.reservAddress / ( 0x100 ) ) / ( 0x100 ) );
							}
							//-----------------
							if ( prvMsbDev != lastMsbDev ) {
								//не все подчинено одному пеналу
								PelreVik.PelreVikMain.AddUserLogEntry( string.Format( "{0}   Ошибка при определении адреса платы у  {1:x} {2:x}", "_DRV_WARNING_ ", pu_lcrow.reservAddress, devrow.address ) );
								// When the two MSBs differ, the mismatch is logged and R1 is reset
								// to 0xFF, while R2 and R3 keep 0xFF.
								R1num1 = 0xFF;
								//элементы адреса с нуля, если для этого элемента заполнен соседний элемент
							}
							else if ( ( prvLsbDev == 0 && lastLsbDev == 0 ) || ( prvLsbDev == lastLsbDev ) ) {
								// Equal LSBs, including both zero, give R2 = R3 = 0. The branches
								// below handle the case where only one LSB is zero, and the case
								// where both are nonzero and different.
								R2num2 = 0x00;
								R3num3 = 0x00;
							}
							else if ( prvLsbDev == 0 ) {
								R2num2 = lastLsbDev;
								R3num3 = 0x00;
							}
							else if ( lastLsbDev == 0 ) {
								// When the neighbor's LSB is zero, R2 takes its MSB instead.
								R2num2 = lastMsbDev;
								R3num3 = 0x00;
							}
							else {
								R2num2 = lastLsbDev;
								R3num3 = lastMsbDev;
							}
						}//sec_row
						else {
							// If the reserve address names no loop row, the warning is logged and
							// R1 goes back to 0xFF.
							PelreVik.PelreVikMain.AddUserLogEntry( string.Format( "{0} Устройство, описанное в качестве смежного отсутствует {1:x}", "_DRV_WARNING_ ", pu_lcrow.reservAddress ) );
							R1num1 = 0xFF;
						}
					}
					// Block 2 holds four bytes: R1, R2, R3 and the address line type.
					res[2][0] = new byte[4];
					res[2][0][0] = R1num1;
					res[2][0][1] = R2num2;
					res[2][0][2] = R3num3;
					res[2][0][3] = pu_lcrow.typAddressLine;
				}//pu_lcrow

				// Blocks 3..7 get 127 slots each, indexed by hdev_adr-1.
				for ( int ij = 3; ij <= 7; ij++ ) {
					res[ij] = new byte[127][];
				}
				foreach ( CfgDataSet.unitest_deviceRow devrow1 in devrows ) {
					CfgDataSet.unitest_ioRow[] iorows = devrow1.Getunitest_ioRows();
					// As for Hochiki, more than three I/O rows on one device throws.
					if ( iorows.Length > 3 ) { throw new Exception( "Неверный формат входных данных" ); }
					foreach ( CfgDataSet.unitest_ioRow ior in iorows ) {
						byte ionum = ( byte ) ( ior.io_number + 2 );
						hdev = ior.hdev_adr - 1;
						if ( res[ionum][hdev] == null ) { res[ionum][hdev] = new byte[32]; }
						res[ionum][hdev][0] = ( byte ) UNITESTBase.GetCodeByTypeString( devrow1.type );
						res[ionum][hdev][1] = ( byte ) ior.zone;
						// Unlike the Hochiki layout, the flag byte here is just 0 for an input and
						// 1 for an output.
						res[ionum][hdev][2] = 0;
						if ( ior.isinput == false ) {
							res[ionum][hdev][2]++;
						}
						// Each of the five notice codes is converted separately. Any exception
						// during a conversion writes 0 for that byte only, and the other bytes
						// still get filled.
						try {
							res[ionum][hdev][3] = ( byte ) GetCodeByNoticeString( ior.act_condition1 );
						}
						catch ( System.Exception ) {
							res[ionum][hdev][3] = 0;
						}
						try {
							res[ionum][hdev][4] = ( byte ) GetCodeByNoticeString( ior.act_condition2 );
						}
						catch ( System.Exception ) {
							res[ionum][hdev][4] = 0;
						}
						try {
							res[ionum][hdev][5] = ( byte ) GetCodeByNoticeString( ior.deact_condition );
						}
						catch ( System.Exception ) {
							res[ionum][hdev][5] = 0;
						}
						try {
							res[ionum][hdev][6] = ( byte ) GetCodeByNoticeString( ior.c_act );
						}
						catch ( System.Exception ) {
							res[ionum][hdev][6] = 0;
						}
						try {
							res[ionum][hdev][7] = ( byte ) GetCodeByNoticeString( ior.c_deact );
						}
						catch ( System.Exception ) {
							res[ionum][hdev][7] = 0;
						}
						// Byte 8 is the device param, byte 9 is 0, byte 10 is the delay, byte 11
						// is the duration in 5-second units (25 becomes 5), and the 1251 text
						// starts at byte 12.
						res[ionum][hdev][8] = ( byte ) devrow1.param;
						res[ionum][hdev][9] = 0;
						res[ionum][hdev][10] = ( byte ) ior.delay;
						//Согласно ПО "Глобус" задержка приводится в кванты по пять секунд, для невколько раз повторяемых событий используется 2 минуты независимо от выставленного значения
						res[ionum][hdev][11] = ( byte ) ( ior.duration / 5 );
						bBody = System.Text.Encoding.Convert( System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding( 1251 ), System.Text.Encoding.Unicode.GetBytes( ior.text ) );
						Array.Copy( bBody, 0, res[ionum][hdev], 12, ior.text.Length );
						CfgDataSet.unitest_zonesRow[] zsrows = ior.Getunitest_zonesRows();
						// Unlike Hochiki, zone masks are built for inputs as well as outputs. Zone
						// z selects byte z/8 and passes bit index z%8 to SETBIT.
						ionum += 3;
						foreach ( CfgDataSet.unitest_zonesRow zsr in zsrows ) {
							byte numReg = ( byte ) ( zsr.zone_number / 8 );
							byte numBit = ( byte ) ( zsr.zone_number % 8 );
							//выстраиваем инфу о выходе 
							if ( res[ionum][hdev] == null ) { res[ionum][hdev] = new byte[32]; }
							SETBIT( ref res[ionum][hdev][numReg], numBit );
						}
					}//devrow1 iorows

				}//lcpanes devrows2

			}
			else {
				res = null;
			}
			return res;
		}
		/// <summary>
		/// Возвращает конфигурацию БУНС для записи
		/// </summary>
		/// <param name="srvdata">Датасет</param>
		/// <param name="devrow">строка </param>
		/// <returns></returns>
		public static byte[][][] GetConfigBuns( PelreVik.CfgDataSet srvdata, PelreVik.CfgDataSet.devicesRow devrow, uint numPr ) {
			byte[][][] res = null;

			CfgDataSet.ph_bunsRow row_PH = srvdata.ph_buns.FindByaddress( devrow.address );
			// With no ph_buns row for the address, the method returns null before allocating
			// anything.
			if ( row_PH == null ) {
				return null;
			}

			// Block 0 stays null. Block 1 has 26 sub-blocks: 0 holds ten parameter bytes and 1
			// holds the input scheme mask. Sub-blocks 2..9, 10..17 and 18..25 are parallel
			// per-zone tables for condition, extra duration and start flag.
			res = new byte[2][][];
			res[1] = new byte[26][];
			res[1][0] = new byte[10];
			// 0 зона
			res[1][0][0] = ( byte ) ( row_PH.zone & 0xFF );
			//  1 режим работы логикй считывается если дуты достаточно
			res[1][0][1] = ( byte ) GetPSModeCode( row_PH.pumpconfig );
			// 2 время исключения первого пола (2 байта в секундах)
			res[1][0][2] = row_PH.inp37delay;
			// 3 задержка включения в основной режим после отклонения от основного режима
			res[1][0][3] = row_PH.ekmdelay;
			// 4 задержки включения по давлению делк не задействованны на первом этапе задачи
			res[1][0][4] = row_PH.rsdelay;
			// 5 включение по основному режиму или по подпиточному  (А или Б) false - A, true -Б
			res[1][0][5] = row_PH.gotoab == true ? ( byte ) 0 : ( byte ) ( 1 );
			// 6 таймаут ожидания подтверждения. 	Устанавливается в секундах. При превышении будет выдаваться неисправность насосной	Секунды
			res[1][0][6] = row_PH.wait_start_confirm_time;
			// 7 интервал между попытками включения 	Минуты
			res[1][0][7] = row_PH.drive_start_interval;
			// 8 Задержка на открытие задвижки для закрытых клап	Секунды
			res[1][0][8] = row_PH.delay_after_valve;
			// If reading rezJOCKEY throws, the field is set to true, so byte 9 then becomes 0.
			try {
				bool lbool = row_PH.rezJOCKEY;
			}
			catch ( System.Exception ) {
				row_PH.rezJOCKEY = true;
			}
			// Both boolean bytes are inverted: a true value is written as 0 and a false value as
			// 1, the same as gotoab in byte 5.
			res[1][0][9] = row_PH.rezJOCKEY == true ? ( byte ) 0 : ( byte ) 1;
			res[1][1] = new byte[5];
			CfgDataSet.buns_inputsRow[] input_rows = row_PH.Getbuns_inputsRows();
			foreach ( CfgDataSet.buns_inputsRow input_row in input_rows ) {
				// Inputs are numbered from 1. Input 10 maps to byte 1, bit 1, and that bit is
				// added only when the scheme is "НР".
				byte num_of_reg = ( byte ) ( ( input_row.input - 1 ) / 8 );
				byte num_of_bit = ( byte ) ( ( input_row.input - 1 ) % 8 );
				if ( input_row.scheme == "НР" ) {
					res[1][1][num_of_reg] += ( byte ) ( ( 1 ) << num_of_bit );
				}
			}
			CfgDataSet.buns_zonesRow[] zone_rows = row_PH.Getbuns_zonesRows();
			foreach ( CfgDataSet.buns_zonesRow zone_row in zone_rows ) {
				// Zones are grouped 32 per sub-block. For example, zone 70 gives group 2, index 6,
				// which fills res[1][4][6], res[1][12][6] and res[1][20][6].
				byte num_of_reg = ( byte ) ( zone_row.zone / ( 32 ) );
				byte num_of_bit = ( byte ) ( zone_row.zone % ( 32 ) );
				// The three parallel sub-blocks of a group are created together, so testing the
				// condition table alone is enough to know whether the group exists.
				if ( res[1][2 + num_of_reg] == null ) {
					res[1][2 + num_of_reg] = new byte[32];
					res[1][10 + num_of_reg] = new byte[32];
					res[1][18 + num_of_reg] = new byte[32];
				}
				res[1][2 + num_of_reg][num_of_bit] = ( byte ) GetCodeByNoticeString( zone_row.condition );
				res[1][10 + num_of_reg][num_of_bit] = zone_row.ext_duration;
				// start_all is written as 2 when true and 1 when false. Zones with no row keep 0
				// in all three tables.
				res[1][18 + num_of_reg][num_of_bit] = zone_row.start_all == true ? ( byte ) 2 : ( byte ) 1;
			}
			return res;
		}
	}//ZBUSBase
}//ZBUS
