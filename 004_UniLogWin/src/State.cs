/*
 * A numbered, named flag for binding. Setting Status always calls the inherited
 * OnPropertyChanged("Status"), even when the value has not changed. ID and Name are fixed at
 * construction, while Invert stays settable.
 */
namespace UniLib
{
    public class State : ViewModelBase
    {
        private bool _status;

        public int ID { get; private set; }
        public string Name { get; private set; }

        public bool Status
        {
            get { return _status; }
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        public bool Invert { get; set; }

        public State(int id, string name, bool invert = false)
        {
            ID = id;
            Name = name;
            Invert = invert;
        }
    }
}
