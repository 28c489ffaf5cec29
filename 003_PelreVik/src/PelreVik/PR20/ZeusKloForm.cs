namespace PelreVik.PR20
{
    /// <summary>
    /// Редактор контроллера линии охранного "Зевс-КЛО" с прошивкой от 20 ("176.1.300.2020_20-С3000"):
    /// данные и форма те же, что у PR19.ZeusKloForm.
    /// </summary>
    public class ZeusKloForm : PR19.ZeusKloForm
    {
        public ZeusKloForm(ulong fadr, bool independent)
            : base(fadr, independent)
        {
        }
    }
}
