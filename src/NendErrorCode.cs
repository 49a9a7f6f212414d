/// <summary>
/// Error codes passed to the ad failure callbacks, numbered 0 to 4.
/// </summary>
public enum NendErrorCode {
	AD_SIZE_TOO_LARGE = 0,
	INVALID_RESPONSE_TYPE = 1,
	FAILED_AD_REQUEST = 2,
	FAILED_AD_DOWNLOAD = 3,
	AD_SIZE_DIFFERENCES = 4
}
