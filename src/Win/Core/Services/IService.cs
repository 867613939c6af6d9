namespace Zalviria.Win.Core.Services
{
    /// <summary>
    /// Marks a service contract that ServiceHelper can call.
    /// </summary>
    public interface IService
    {
    }
}
