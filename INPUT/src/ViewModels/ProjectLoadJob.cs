/*
 * Progress entry for loading a project in the background, showing a localized description and
 * offering no cancellation.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Properties;

namespace INPUT.ViewModels;

/// <summary>
///     后台加载工程文件进度条目
/// </summary>
public class ProjectLoadJob : ProgressItem
{
    /// <summary>
    /// Passing null as the cancellation makes CanCancel false, so Cancel only sets State to
    /// Cancelled.
    /// </summary>
    public ProjectLoadJob(ILocalizer stringLocalizer, IMessenger messenger) : base(messenger, null)
    {
        ArgumentNullException.ThrowIfNull(stringLocalizer);
        StringLocalizer = stringLocalizer;
    }

    /// <summary>
    ///     本地化文本显示获取器接口
    /// </summary>
    private ILocalizer StringLocalizer { get; }

    /// <inheritdoc />
    public override string Description => StringLocalizer.GetString(LocalizationKey.ProjectLoadJob_Description);
}
