using UniLib;

namespace Fenralin.KAUConfig.Controls.Classes.Structure
{
    /// <summary>
    /// Настройки БД АУ
    /// </summary>
    public class DB : ViewModelBase
    {
        private bool _useK;
        private byte _kauAddress = 1;

        public bool UseK
        {
            get { return _useK; }
            set
            {
                _useK = value;
                OnPropertyChanged("UseK");
            }
        }

        public byte KAUAddress
        {
            get { return _kauAddress; }
            set
            {
                _kauAddress = value;
                OnPropertyChanged("KAUAddress");
            }
        }
    }
}
