/*
 * Read-only picture settings exposed by a wrapped report image.
 */
namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	internal interface IAccessImage
	{
		byte SizeMode {get;}
		string Picture {get;}
		byte PictureType {get;}
	}
}
