namespace Domain.Entities.Kala;

/// <summary>عضویت کالا در گروه کالا.</summary>
public class KalaGroups
{
    public int GroupKalaID { get; set; }
    public int KalaID { get; set; }
}

public class KalaPriceView
{
    public int ID { get; set; }
}
