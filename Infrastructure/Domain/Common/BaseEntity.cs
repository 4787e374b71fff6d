namespace Domain.Common;

/// <summary>
/// Base of the entities the command repository handles.
/// </summary>
public abstract class BaseEntity
{
}
