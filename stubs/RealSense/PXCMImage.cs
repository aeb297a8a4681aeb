// Stand-in for the RealSense SDK's PXCMImage (a depth-camera device): only the image-data type that
// fields are declared with; no image ever arrives.
public class PXCMImage
{
    public class ImageData
    {
    }
}
