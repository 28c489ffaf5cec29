/*
 * Describes one loop by its ID, name and type, and holds an observable list of its states.
 * StrStates turns that list into display text. The constructor subscribes to the list so that each
 * add or remove raises a change for StrStates; the other properties raise no change events.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Fenralin.KAUConfig.Controls.Enums;
using UniLib;
using UniLib.Converters;

namespace Fenralin.KAUConfig.Controls.Classes.Structure
{
    public class Loop : ViewModelBase
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public ELoopType LoopType { get; set; }
        public ObservableCollection<EState> States { get; set; }

        public string StrStates
        {
            get
            {
                // An empty list shows the fixed "no data" text instead of an empty string.
                if (!States.Any())
                {
                    return "Нет данных";
                }

                // Each description is followed by ", ", giving "A, B, ". Trim then drops the
                // trailing space and Trim(',') the trailing comma, leaving "A, B".
                var ss = States.Aggregate(string.Empty,
                    (current, state) => current + string.Format("{0}, ", state.GetEnumDescription()));
                ss = ss.Trim().Trim(',');
                return ss;
            }
        }

        public Loop(int id, string name, ELoopType loopType)
        {
            ID = id;

            Name = name;
            LoopType = loopType;
            States = new ObservableCollection<EState>();
            States.CollectionChanged += StatesOnCollectionChanged;
        }

        private void StatesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("StrStates");
        }
    }
}
