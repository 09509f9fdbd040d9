/*
 * Empty generic base for controllers over one DTO type, adding nothing to ControllerBase.
 */
using Microsoft.AspNetCore.Mvc;

namespace Melmedex.Artemis.Services.Contracts.Controllers
{
    public abstract class DtoControllerBase<TDto> : ControllerBase
    {
    }
}
