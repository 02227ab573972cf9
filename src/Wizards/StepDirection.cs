namespace Vellelor.Wizards
{
	public enum StepDirection
	{
		Back,
		Next
	}
}
