/*
 * Carries the same update data as ModifiTreeNod but without a message code: a flag for updating
 * the chosen device, that device, and a device list. The list belongs to the caller and is guarded
 * by a lock object the caller supplies. The flag and the device getter use this instance's
 * monitor, while every list method locks lockdevList, so code sharing that lock with the list is
 * serialized against these methods. When lockdevList is null the list methods skip their work,
 * returning 0, null or just the log prefix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
namespace PelreVik
{
    /// <summary>
    /// Класс используемьй в модификации в задачах не требующих запроса адреса 
    /// и использования списка задач мод задачи
    /// </summary>
    public class ModifiWTreeNod
    {
        /// <summary>
        /// Модификация после задачи с выбранным устройством
        /// </summary>
        private bool modifyCurrent = true;
        /// <summary>
        /// текущее устройство произвести модификацию
        /// могут быть не null если задачи работают с выбранным устройством
        /// и если ни одно не выбрано
        /// </summary>
        private BaseDevice devCurrentForModifi;
        /// <summary>
        /// Getter and setter both take this instance's monitor, not lockdevList.
        /// </summary>
        public bool ModifyCurrent
        {
            get
            {

                bool res;
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockWasTaken);

                    res = modifyCurrent;

                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(this);
                }
                return res;
            }
            set
            {

                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockWasTaken);

                    modifyCurrent = value;

                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(this);
                }
            }

        }

        /// <summary>
        /// The getter reads under the instance monitor; the setter assigns without taking it.
        /// </summary>
        public BaseDevice DevCurrentForModifi
        {
            get
            {

                BaseDevice res;
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockWasTaken);

                    res = devCurrentForModifi;

                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(this);
                }
                return res;
            }
            set
            {
                devCurrentForModifi = value;
            }

        }


        /// <summary>
        /// Lock object for devLst, passed in by the caller; the list methods lock on it and do
        /// nothing while it is null.
        /// </summary>
        public object lockdevList;
        /// <summary>
        /// The caller's list object itself, not a copy, so clearing or adding here changes the
        /// caller's list.
        /// </summary>
        private List<BaseDevice> devLst;
        /// <summary>
        /// Stores every argument as given, without null checks; there is no message code to set.
        /// </summary>
        public ModifiWTreeNod(
            bool m,
            BaseDevice decC,
              object l,
          List<BaseDevice> LstDev

            )
        {
            modifyCurrent = m;
            devCurrentForModifi = decC;
            lockdevList = l;
            devLst = LstDev;
        }

        /// <summary>
        /// Очистка списка
        /// </summary>
        public void CleadDevList()
        {
            if (lockdevList != null)
            {
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lockdevList, ref lockWasTaken);
                    if (devLst != null)
                        devLst.Clear();
                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(lockdevList);
                }
            }
        }
        /// <summary>
        /// Добавление устройства в список
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        public bool AddInDevList(BaseDevice dev)
        {
            // Creates the list on first use when it is null, but only while lockdevList is set; a
            // null dev is not added.
            bool res = false;
            if (lockdevList != null)
            {
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lockdevList, ref lockWasTaken);
                    if (devLst == null)
                        devLst = new List<BaseDevice>();
                    if (dev != null)
                        devLst.Add(dev);
                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(lockdevList);
                }
            }

            return res;
        }

        /// <summary>
        /// количество добавленных устройств в списке
        /// </summary>
        /// <returns></returns>
        public int GetDevCount()
        {
            int res = 0;
            if (lockdevList != null)
            {
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lockdevList, ref lockWasTaken);
                    if (devLst != null)
                        res = devLst.Count();
                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(lockdevList);
                }
            }

            return res;
        }

        /// <summary>
        /// ссылка на устройство под номером
        /// </summary>
        /// <param name="ind"></param>
        /// <returns></returns>
        public BaseDevice GetRefDevFromList(int ind)
        {
            BaseDevice res = null;
            if (lockdevList != null)
            {
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lockdevList, ref lockWasTaken);

                    // A negative or out-of-range index gives null rather than an exception.
                    if ((devLst != null) && (ind >= 0) && (devLst.Count > ind))
                        res = devLst[ind];
                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(lockdevList);
                }
            }

            return res;
        }

        /// <summary>
        /// Запись устройства в  список
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="ind"></param>
        public void SetDevInList(BaseDevice dev, int ind)
        {
            // Does not replace the list entry: it calls InitCopy with dev on the element already
            // at ind, and does nothing for an invalid index or a null element.
            BaseDevice iDev = null;
            if (lockdevList != null)
            {
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lockdevList, ref lockWasTaken);

                    if ((devLst != null) && (ind >= 0) && (devLst.Count > ind))
                        iDev = devLst[ind];

                    if (iDev != null)
                        iDev.InitCopy(dev);
                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(lockdevList);
                }
            }
        }

        /// <summary>
        /// Вывести адреса в лОГ
        /// </summary>
        /// <param name="flag">критерий вывода</param>
        /// <returns></returns>
        public string ListAdrInLog(int flag)
        {
            // Any flag other than 1 returns only the leading dashes. With 1, each device adds its
            // index, its FullAdress in hex and its DevType.
            System.Text.StringBuilder result = new System.Text.StringBuilder("---");
            int i;
            if (flag == 1)
            {
                if (lockdevList != null)
                {
                    bool lockWasTaken = false;
                    try
                    {
                        System.Threading.Monitor.Enter(lockdevList, ref lockWasTaken);
                        for (i = 0; i < devLst.Count; i++)
                        {
                            result.AppendFormat(" [i {0} adr {1:x} typ {2} ]", i, devLst[i].FullAdress, devLst[i].DevType);
                        }
                    }


                    finally
                    {
                        if (lockWasTaken) Monitor.Exit(lockdevList);
                    }
                }
            }
            return result.ToString();

        }


    }
}
