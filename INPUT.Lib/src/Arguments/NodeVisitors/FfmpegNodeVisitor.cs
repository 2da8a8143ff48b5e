/*
 * Fixes ComplexFilterNodeVisitor as the base's type argument and passes the service provider
 * straight to the base constructor, adding no members.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Settings;
using Microsoft.EntityFrameworkCore;
using System;

namespace INPUT.Lib.Arguments.NodeVisitors;

public class FfmpegNodeVisitor(IServiceProvider serviceProvider) : FfmpegNodeVisitorBase<ComplexFilterNodeVisitor>(serviceProvider)
{
}
