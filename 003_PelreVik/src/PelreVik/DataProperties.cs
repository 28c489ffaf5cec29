namespace PelreVik
{
    /// <summary>
    /// Учётные данные входа в программу (логин и пароль), которые ConfigXML читает из файла настроек
    /// и записывает в него, а FormUserProp меняет.
    /// </summary>
    public class DataProperties
    {
        public string Login { get; set; }

        public string Password { get; set; }

        public DataProperties()
        {
            Login = string.Empty;
            Password = string.Empty;
        }
    }
}
