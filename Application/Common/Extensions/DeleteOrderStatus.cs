/*
 * Four outcome codes for deleting an order: success, not found, invalid document type, error.
 */
using Domain.Entities;

namespace Application.Common.Extensions;

public enum DeleteOrderStatus { Success, NotFound, InvalidDocType, Error }
