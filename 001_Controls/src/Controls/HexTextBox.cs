/*
 * A WPF text box that accepts only hex digits and turns its text into bytes. On each text change
 * it pairs the hex digits into Data. CRC puts the KAU value in front of a copy of Data and passes
 * the result to Common.GetCRC. Blank text resets Data to an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UniLib;

namespace Fenralin.KAUConfig.Controls.Controls {
    public class HexTextBox : TextBox {
        public HexTextBox() {
            Data = new List<byte>();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            // Пробел в шестнадцатиричном значении не воспринимается.
            if (e.Key == Key.Space) {
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e) {
            // Ввод только шестнадцатиричных цифр
            int val;
            // Each input piece must parse as hex, so "A" is accepted and "G" is rejected.
            bool ok = Int32.TryParse(e.Text, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out val);
            e.Handled = !ok;
        }

        // === ОБРАБОТЧИКИ СОБЫТИЙ
        protected override void OnTextChanged(TextChangedEventArgs e) {
            // Обработка введённых коротких данных
            string hex = Text.Trim();
            if (string.IsNullOrEmpty(hex)) {
                // A new list is assigned, so lists handed out earlier through Data keep their
                // contents.
                this.Data = new List<byte>();
                base.OnTextChanged(e);
                return;
            }

            var splitval = new List<string>();
            string val = string.Empty;

            // Non-hex characters are skipped and digits are paired in order, so "1A 2" gives one
            // byte, 0x1A, and the lone trailing "2" is dropped.
            foreach (var sym in hex) {
                if (!Uri.IsHexDigit(sym)) continue;
                val += sym;
                if (val.Length == 2) {
                    splitval.Add(val);
                    val = string.Empty;
                }
            }

            this.Data = splitval.Select(sym => Convert.ToByte(sym, 16)).ToList();

            base.OnTextChanged(e);
        }
        // === ПОЛЯ И СВОЙСТВА
        public byte CRC {
            get {
                // Working on a copy keeps Data itself unchanged. With KAU 5 and Data {0x1A}, the
                // CRC covers {0x05, 0x1A}.
                List<byte> pack = new List<byte>(Data);
                pack.Insert(0, KAU); // Добавление адреса в начало сообщения
                return Common.GetCRC(pack);
            }
        }

        public List<byte> Data {
            get;
            set;
        }

        /// <summary>
        /// The default address is 0.
        /// </summary>
        public static readonly DependencyProperty KAUProperty =
            DependencyProperty.Register(
                "KAU",
                typeof(byte),
                typeof(HexTextBox),
                new PropertyMetadata((byte)0)
            );

        public byte KAU {
            get {
                return (byte)GetValue(KAUProperty);
            }
            set {
                SetValue(KAUProperty, value);
            }
        }
    }
}
