namespace PelreVik
{
    public class FemForm : PHEForm 
      {
        /// <summary>
        /// Adds nothing; all setup comes from the PHEForm base constructor.
        /// </summary>
        public FemForm()
        {

        }
    }  // конец cласса FemForm  
}
