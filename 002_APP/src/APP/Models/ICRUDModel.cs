namespace App.Models
{
    // The body that the EJ2 grid posts on an insert or an update; value is the edited record.
    public class ICRUDModel<T>
    {
        public T value { get; set; }
    }
}
