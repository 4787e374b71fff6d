using Domain.Entities;

namespace Application.Common.Extensions;

// ── Result type ──────────────────────────────────────────────────────────────

public enum DeleteOrderStatus { Success, NotFound, InvalidDocType, Error }
