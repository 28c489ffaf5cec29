using System;
using ZBUS;

namespace PelreVik.PRM23
{
    /// <summary>
    /// Редактор "Посейдон-Н-СП(Б)" с прошивкой PR23 (ZEUS_PR_MAPT_TYPE.PR_ONE_T_ASK):
    /// те же данные и форма, что у PRM24.FEMForm, с номером прошивки 23.
    /// </summary>
    public class FEMForm : PRM24.FEMForm
    {
        public FEMForm(ulong fadr, Boolean isIndependent, Boolean conc_dev, DEVICES type)
            : base(fadr, isIndependent, conc_dev, type)
        {
            NumPr = (uint)ZEUS_PR_MAPT_TYPE.PR_ONE_T_ASK;
        }
    }
}
