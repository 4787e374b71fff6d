namespace Domain.Entities.Single;

/// <summary>Keyless holders of one value read by raw SQL.</summary>
public class SingleEntity
{
    public int Value { get; set; }
}

public class SingleEntityString
{
    public string? Value { get; set; }
}

public class CheckHesabEntity
{
    public int Value { get; set; }
}
