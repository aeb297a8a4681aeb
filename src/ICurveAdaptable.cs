/// <summary>
/// Contract for objects that adjust themselves to a given crookedness value.
/// </summary>
public interface ICurveAdaptable {

	void AdaptToCurve(float crookedness);
}
