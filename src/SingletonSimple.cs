/// <summary>
/// A plain class with one instance, made on first use.
/// </summary>
public class SingletonSimple<T> where T : class, new()
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new T();
            }
            return s_instance;
        }
    }
}
