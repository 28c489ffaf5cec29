/*
 * Holds two lists of status flags for a KAU unit and the unit's ID and version, and keeps WPF
 * bindings current. The lists start from Common.KAUStates and Common.KLStates. Whenever a list
 * changes, or a state that was in it at construction changes, the whole list is reported as
 * changed. SetKAUInfo and SetKLInfo unpack raw reply bytes bit by bit into the Status of each
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using UniLib;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls.Classes.Structure
{
    public class KAU : ViewModelBase
    {
        private TwoByteID _id;
        private byte _version;

        public ObservableCollection<State> KAUStates { get; set; }

        public ObservableCollection<State> KLStates { get; set; }
        public TwoByteID ID
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("ID");
            }
        }

        public byte Version
        {
            get { return _version; }
            set
            {
                _version = value;
                OnPropertyChanged("Version");
            }
        }

        /// <summary>
        /// Subscriptions are attached only to the states present now, so each Status written by the
        /// Set methods below raises a change for the whole list.
        /// </summary>
        public KAU()
        {
            KAUStates = new ObservableCollection<State>(Common.KAUStates);
            KAUStates.CollectionChanged += KAUStatesOnCollectionChanged;
            foreach (var ks in KAUStates)
            {
                ks.PropertyChanged += KAUStateOnPropertyChanged;
            }

            KLStates = new ObservableCollection<State>(Common.KLStates);
            KLStates.CollectionChanged += KLStatesOnCollectionChanged;
            foreach (var ks in KLStates)
            {
                ks.PropertyChanged += KLStateOnPropertyChanged;
            }
        }

        private void KAUStateOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("KAUStates");
        }

        private void KAUStatesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("KAUStates");
        }

        private void KLStateOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("KLStates");
        }

        private void KLStatesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("KLStates");
        }

        public void SetKAUInfo(List<byte> list)
        {
            // BitArray numbers bits from the least significant bit of list[0] upward, then through
            // list[1]. So list[0]=0x05 sets states 0 and 2, and bit 0 of list[1] is state 8.
            // KAUStates needs at least 16 entries and the list at least 4 bytes.
            var ba = new BitArray(new[] { list[0], list[1] });
            for (int i = 0; i < ba.Count; i++)
            {
                KAUStates[i].Status = ba[i];
            }

            var tba = list.ToArray();
            // Byte 2 is the low half of the ID and byte 3 the upper half.
            ID = new TwoByteID(tba[2], tba[3]);

            // The version byte is read only when the list holds exactly five bytes. With any other
            // length the previous Version stays.
            if (list.Count == 5)
            {
                Version = list[4];
            }
        }

        public void SetKLInfo(byte b)
        {
            // One byte gives eight bits, so KLStates must hold at least eight entries.
            var bitArray = new BitArray(new[]{b});
            for (int i = 0; i < bitArray.Count; i++)
            {
                KLStates[i].Status = bitArray[i];
            }
        }
    }
}
