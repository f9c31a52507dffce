/// <summary>
/// Adds no members to TargetFollow, so it is that behaviour under a separate component type.
/// </summary>
public class CameraFollow : TargetFollow {

}
