/*
 * Outcome codes for an operation: success, failed validation, or any other error.
 */
namespace WebClient.Mobile.Models;

public enum ResultStatus
{
	OK = 0,
	ValidationError = 1,
	Error = 2
}
