#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.FrontEnd_Pages_Dashboards_DefaultDashboard), @"mvc.1.0.razor-page", @"/FrontEnd/Pages/Dashboards/DefaultDashboard.cshtml")]

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Mvc.Razor.TagHelpers;
    
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/FrontEnd/Pages/Dashboards/DefaultDashboard.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class FrontEnd_Pages_Dashboards_DefaultDashboard : global::Microsoft.AspNetCore.Mvc.RazorPages.Page
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("src", "~/FrontEnd/Pages/Dashboards/DefaultDashboard.cshtml.js", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        private global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\n");

    ViewData["Title"] = Localizer["Dashboard_Title"].Value;
                var arrow = "fa-angle-left";

            WriteLiteral(@"
<style>

    #wt-dashboard {
        --wt-primary: #1976D2;
        --wt-primary-dark: #125AA0;
        --wt-secondary: #42A5F5;
        --wt-bg: #F5F9FF;
        --wt-card: #FFFFFF;
        --wt-accent: #E3F2FD;
        --wt-success: #4CAF50;
        --wt-warning: #FF9800;
        --wt-text-strong: #16324F;
        --wt-text-muted: #5C7591;
        --wt-border: #E3ECF7;
        --wt-radius-lg: 16px;
        --wt-radius-md: 12px;
        --wt-shadow-sm: 0 1px 3px rgba(25, 118, 210, 0.06);
        --wt-shadow-md: 0 8px 24px rgba(25, 118, 210, 0.10);
        --wt-font: ""Vazirmatn"", ""Inter"", -apple-system, sans-serif;
        background: var(--wt-bg);
        font-family: var(--wt-font);
        color: var(--wt-text-strong);
        min-height: 100%;
        padding-bottom: 2.5rem;
    }

        #wt-dashboard * {
            box-sizing: border-box;
        }

        #wt-dashboard .wt-container {
            max-width: 1440px;
            margin: 0 auto;
            padding: 1.5rem clamp(1rem, 3vw, 2rem);
    ");
            WriteLiteral(@"    }

        #wt-dashboard .wt-section {
            margin-top: 1.75rem;
        }

        #wt-dashboard .wt-section-head {
            display: flex;
            align-items: baseline;
            justify-content: space-between;
            margin-bottom: 1rem;
        }

        #wt-dashboard .wt-section-title {
            font-size: 1.05rem;
            font-weight: 700;
            color: var(--wt-text-strong);
            margin: 0;
            position: relative;
            padding-right: 0.85rem;
        }

            #wt-dashboard .wt-section-title::before {
                content: """";
                position: absolute;
                right: 0;
                top: 0.15rem;
                bottom: 0.15rem;
                width: 4px;
                border-radius: 2px;
                background: var(--wt-primary);
            }

        #wt-dashboard .wt-section-sub {
            font-size: 0.82rem;
            color: var(--wt-text-muted);
            margin: 0.2rem 0 0;
        }

        ");
            WriteLiteral(@"#wt-dashboard .wt-header {
            background: linear-gradient(135deg, var(--wt-primary) 0%, var(--wt-primary-dark) 100%);
            border-radius: var(--wt-radius-lg);
            color: #fff;
            padding: 1.75rem clamp(1.25rem, 3vw, 2.25rem);
            box-shadow: var(--wt-shadow-md);
            position: relative;
            overflow: hidden;
        }

            #wt-dashboard .wt-header::after {
                content: """";
                position: absolute;
                inset: 0;
                background: radial-gradient(circle at 110% -10%, rgba(255,255,255,0.16) 0%, transparent 45%), radial-gradient(circle at -5% 120%, rgba(255,255,255,0.10) 0%, transparent 40%);
                pointer-events: none;
            }

        #wt-dashboard .wt-header-row {
            display: flex;
            align-items: flex-start;
            justify-content: space-between;
            gap: 1.25rem;
            flex-wrap: wrap;
            position: relative;
            z-index: 1;
        ");
            WriteLiteral(@"}

        #wt-dashboard .wt-welcome-eyebrow {
            display: flex;
            align-items: center;
            gap: 0.4rem;
            font-size: 0.78rem;
            font-weight: 600;
            letter-spacing: 0.02em;
            color: rgba(255,255,255,0.80);
            margin: 0 0 0.35rem;
        }

            #wt-dashboard .wt-welcome-eyebrow .fas {
                font-size: 0.85rem;
                color: #FFD873;
            }

        #wt-dashboard .wt-welcome-title {
            font-size: 1.5rem;
            font-weight: 700;
            margin: 0 0 0.35rem;
        }

        #wt-dashboard .wt-welcome-sub {
            font-size: 0.88rem;
            color: rgba(255,255,255,0.85);
            margin: 0;
        }

        #wt-dashboard .wt-header-meta {
            display: flex;
            flex-direction: column;
            align-items: flex-end;
            gap: 0.6rem;
            text-align: left;
        }

        #wt-dashboard .wt-datetime {
            background: rgba(255,2");
            WriteLiteral(@"55,255,0.14);
            border: 1px solid rgba(255,255,255,0.22);
            border-radius: 999px;
            padding: 0.45rem 1rem;
            font-size: 0.82rem;
            font-weight: 600;
            display: flex;
            align-items: center;
            gap: 0.5rem;
            backdrop-filter: blur(6px);
            white-space: nowrap;
        }

        #wt-dashboard .wt-header-actions {
            display: flex;
            align-items: center;
            gap: 0.6rem;
        }

        #wt-dashboard .wt-icon-btn {
            width: 40px;
            height: 40px;
            border-radius: 50%;
            background: rgba(255,255,255,0.14);
            border: 1px solid rgba(255,255,255,0.22);
            color: #fff;
            display: flex;
            align-items: center;
            justify-content: center;
            position: relative;
            cursor: pointer;
            transition: background .15s ease, transform .15s ease;
        }

            #wt-dashboard .wt-icon");
            WriteLiteral(@"-btn:hover {
                background: rgba(255,255,255,0.26);
                transform: translateY(-1px);
            }

            #wt-dashboard .wt-icon-btn .wt-badge-dot {
                position: absolute;
                top: 6px;
                right: 7px;
                width: 8px;
                height: 8px;
                border-radius: 50%;
                background: var(--wt-warning);
                border: 1.5px solid var(--wt-primary-dark);
            }

        #wt-dashboard .wt-kpi-grid {
            display: grid;
            grid-template-columns: repeat(6, 1fr);
            gap: 1rem;
        }

    ");
            WriteLiteral(@"@media (max-width: 1400px) {
        #wt-dashboard .wt-kpi-grid {
            grid-template-columns: repeat(3, 1fr);
        }
    }

    ");
            WriteLiteral(@"@media (max-width: 768px) {
        #wt-dashboard .wt-kpi-grid {
            grid-template-columns: repeat(2, 1fr);
        }
    }

    ");
            WriteLiteral(@"@media (max-width: 480px) {
        #wt-dashboard .wt-kpi-grid {
            grid-template-columns: 1fr;
        }
    }

    #wt-dashboard .wt-kpi-card {
        background: var(--wt-card);
        border-radius: var(--wt-radius-md);
        border: 1px solid var(--wt-border);
        box-shadow: var(--wt-shadow-sm);
        padding: 1.1rem 1.15rem;
        display: flex;
        flex-direction: column;
        gap: 0.65rem;
        transition: transform .18s ease, box-shadow .18s ease;
        min-width: 0;
    }

        #wt-dashboard .wt-kpi-card:hover {
            transform: translateY(-3px);
            box-shadow: var(--wt-shadow-md);
        }

    #wt-dashboard .wt-kpi-top {
        display: flex;
        align-items: center;
        justify-content: space-between;
    }

    #wt-dashboard .wt-kpi-icon {
        width: 38px;
        height: 38px;
        border-radius: 10px;
        display: flex;
        align-items: center;
        justify-content: center;
        font-size: 1rem;
        backgrou");
            WriteLiteral(@"nd: var(--wt-accent);
        color: var(--wt-primary);
        flex-shrink: 0;
    }

    #wt-dashboard .wt-kpi-trend {
        font-size: 0.72rem;
        font-weight: 700;
        padding: 0.2rem 0.5rem;
        border-radius: 999px;
        background: rgba(76,175,80,0.12);
        color: var(--wt-success);
        white-space: nowrap;
    }

        #wt-dashboard .wt-kpi-trend.wt-trend-flat {
            background: rgba(92,117,145,0.10);
            color: var(--wt-text-muted);
        }

    #wt-dashboard .wt-kpi-label {
        font-size: 0.74rem;
        font-weight: 600;
        letter-spacing: 0.02em;
        text-transform: uppercase;
        color: var(--wt-text-muted);
        margin: 0;
    }

    #wt-dashboard .wt-kpi-value {
        font-size: 1.5rem;
        font-weight: 700;
        color: var(--wt-text-strong);
        line-height: 1;
        min-height: 1.8rem;
        display: flex;
        align-items: center;
    }

        #wt-dashboard .wt-kpi-value .wt-skeleton {
            width: ");
            WriteLiteral(@"70%;
            height: 1.3rem;
            border-radius: 6px;
            background: linear-gradient(90deg, var(--wt-border) 25%, #f0f5fc 50%, var(--wt-border) 75%);
            background-size: 200% 100%;
            animation: wt-shimmer 1.6s infinite;
        }

    ");
            WriteLiteral(@"@keyframes wt-shimmer {
        0% {
            background-position: 200% 0;
        }

        100% {
            background-position: -200% 0;
        }
    }

    #wt-dashboard .wt-tile-grid {
        display: grid;
        grid-template-columns: repeat(5, 1fr);
        gap: 0.85rem;
    }

    ");
            WriteLiteral(@"@media (max-width: 1200px) {
        #wt-dashboard .wt-tile-grid {
            grid-template-columns: repeat(3, 1fr);
        }
    }

    ");
            WriteLiteral(@"@media (max-width: 700px) {
        #wt-dashboard .wt-tile-grid {
            grid-template-columns: repeat(2, 1fr);
        }
    }

    ");
            WriteLiteral(@"@media (max-width: 420px) {
        #wt-dashboard .wt-tile-grid {
            grid-template-columns: 1fr;
        }
    }

    #wt-dashboard .wt-tile {
        display: flex;
        align-items: center;
        gap: 0.75rem;
        background: var(--wt-card);
        border: 1px solid var(--wt-border);
        border-radius: var(--wt-radius-md);
        padding: 0.85rem 0.95rem;
        text-decoration: none;
        box-shadow: var(--wt-shadow-sm);
        transition: transform .18s ease, box-shadow .18s ease, border-color .18s ease;
    }

        #wt-dashboard .wt-tile:hover {
            transform: translateY(-3px);
            box-shadow: var(--wt-shadow-md);
            border-color: var(--wt-secondary);
        }

    #wt-dashboard .wt-tile-icon {
        width: 40px;
        height: 40px;
        border-radius: 10px;
        background: var(--wt-accent);
        color: var(--wt-primary);
        display: flex;
        align-items: center;
        justify-content: center;
        font-size: 1rem;
   ");
            WriteLiteral(@"     flex-shrink: 0;
        transition: background .18s ease, color .18s ease;
    }

    #wt-dashboard .wt-tile:hover .wt-tile-icon {
        background: var(--wt-primary);
        color: #fff;
    }

    #wt-dashboard .wt-tile-title {
        font-size: 0.85rem;
        font-weight: 700;
        color: var(--wt-text-strong);
        margin: 0;
        flex: 1;
        min-width: 0;
        overflow: hidden;
        text-overflow: ellipsis;
        white-space: nowrap;
    }

    #wt-dashboard .wt-tile-arrow {
        color: var(--wt-text-muted);
        font-size: 0.72rem;
        flex-shrink: 0;
        transition: transform .18s ease, color .18s ease;
    }

    #wt-dashboard .wt-tile:hover .wt-tile-arrow {
        color: var(--wt-primary);
        transform: translateX(-3px);
    }

    
    #wt-dashboard .wt-tile.wt-tile-sales .wt-tile-icon {
        background: rgba(255, 152, 0, 0.12);
        color: var(--wt-warning);
    }

    #wt-dashboard .wt-tile.wt-tile-sales:hover .wt-tile-icon {
        backg");
            WriteLiteral(@"round: var(--wt-warning);
        color: #fff;
    }

    #wt-dashboard .wt-tile.wt-tile-sales:hover {
        border-color: var(--wt-warning);
    }

        #wt-dashboard .wt-tile.wt-tile-sales:hover .wt-tile-arrow {
            color: var(--wt-warning);
        }

    #wt-dashboard .wt-fade-up {
        animation: wt-fade-up 0.35s ease both;
    }

    ");
            WriteLiteral(@"@keyframes wt-fade-up {
        from {
            opacity: 0;
            transform: translateY(8px);
        }

        to {
            opacity: 1;
            transform: translateY(0);
        }
    }
</style>

<script>
    window.res = window.res || {};
");
                     foreach (var x in Localizer.GetAllStrings())
                    {
            WriteLiteral("                                ");
            WriteLiteral("res.");
                          Write(x.Name.Replace("+", "").Replace(" ", "_"));
            WriteLiteral(" = \"");
                                                                                 Write(Html.Raw(System.Web.HttpUtility.JavaScriptStringEncode(x.Value)));
            WriteLiteral("\";\n");
                    }
            WriteLiteral("    \n    window.__wtServerTimeUtc = \"");
                             Write(DateTime.UtcNow.ToString("o"));

            WriteLiteral(@""";
    window.dispatchEvent(new Event('wt-res-ready'));
</script>

<div id=""app"" v-cloak>

        <div id=""wt-dashboard"">
            
                <div class=""wt-container"">

                    <div class=""wt-header wt-fade-up"">
                        <div class=""wt-header-row"">
                            <div>
                                <p class=""wt-welcome-eyebrow"">
                                    <span class=""fas fa-sun"" ref=""eyebrowIconRef""></span>
                                    <span ref=""eyebrowTextRef"">");
                                                          Write(Localizer["Dashboard_Eyebrow"].Value);

            WriteLiteral("</span>\n                                </p>\n                                <h1 class=\"wt-welc" +
                          "ome-title\">\n                                    {{ state.welcomeMessage }}<span re" +
                          "f=\"userNameRef\"></span>\n                                </h1>\n               " +
                          "                 <p class=\"wt-welcome-sub\">");
                                                          Write(Localizer["Dashboard_WelcomeSub"].Value);

            WriteLiteral("</p>\n                            </div>\n\n                            <div class=\"wt-h" +
                          "eader-meta\">\n                                <div class=\"wt-datetime\">\n           " +
                          "                         <span class=\"fas fa-calendar-alt\"></span>\n              " +
                          "                      <span ref=\"currentDateRef\"></span>\n                       " +
                          "             <span style=\"opacity:.5\">|</span>\n                                    <" +
                          @"span class=""fas fa-clock""></span>
                                    <span ref=""currentTimeRef""></span>
                                </div>

                                <div class=""wt-header-actions"">
                                    <div class=""wt-icon-btn"" :title=""state.res.Dashboard_Notifications"" @click=""methods.onNotificationsClick"">
                                        <span class=""fas fa-bell""></span>
                                        <span class=""wt-badge-dot"" v-if=""state.hasNotifications""></span>
                                    </div>
                                </div>
                            </div>
                        </div>
                    </div>

                    <div class=""wt-section wt-fade-up"" style=""animation-delay:.05s"">
                        <div class=""wt-section-head"">
                            <div>
                                <h2 class=""wt-section-title"">");
                                                        Write(Localizer["QuickActions_Section_Title"].Value);

            WriteLiteral("</h2>\n                                <p class=\"wt-section-sub\">");
                                                      Write(Localizer["QuickActions_Section_Sub"].Value);

            WriteLiteral(@"</p>
                            </div>
                        </div>

                        <div class=""wt-tile-grid"" ref=""quickActionsGridRef"">

                            <a class=""wt-tile wt-tile-sales"" href=""/InvoicePage/InvoicePage"" data-latin-name=""frmFactorSellPish"">
                                <span class=""wt-tile-icon""><span class=""fas fa-cart-plus""></span></span>
                                <span class=""wt-tile-title"">");
                                                       Write(Localizer["Sales_RegisterOrder_Title"].Value);

            WriteLiteral("</span>\n                                <span");
            BeginWriteAttribute("class", " class=\"", 15022, "\"", 15052, 3);
            WriteAttributeValue("", 15030, "fas", 15030, 3, true);
            WriteAttributeValue(" ", 15033, 
                               arrow
            , 15034, 4, false);
            WriteAttributeValue(" ", 15038, "wt-tile-arrow", 15039, 14, true);
            EndWriteAttribute();
            WriteLiteral(@"></span>
                            </a>

                            <a class=""wt-tile wt-tile-sales"" href=""/InvoicePage/InvoicePage"" data-latin-name=""frmFactorSell"">
                                <span class=""wt-tile-icon""><span class=""fas fa-file-invoice""></span></span>
                                <span class=""wt-tile-title"">");
                                                       Write(Localizer["Sales_RegisterInvoice_Title"].Value);

            WriteLiteral("</span>\n                                <span");
            BeginWriteAttribute("class", " class=\"", 15482, "\"", 15512, 3);
            WriteAttributeValue("", 15490, "fas", 15490, 3, true);
            WriteAttributeValue(" ", 15493, 
                               arrow
            , 15494, 4, false);
            WriteAttributeValue(" ", 15498, "wt-tile-arrow", 15499, 14, true);
            EndWriteAttribute();
            WriteLiteral(@"></span>
                            </a>
                            <a class=""wt-tile wt-tile-sales"" href=""/OrdersListPage/OrdersListPage"" data-latin-name="""">
                                <span class=""wt-tile-icon""><span class=""fas fa-clipboard-list""></span></span>
                                <span class=""wt-tile-title"">");
                                                       Write(Localizer["QuickAccess_OrdersList_Title"].Value);

            WriteLiteral("</span>\n                                <span");
            BeginWriteAttribute("class", " class=\"", 15937, "\"", 15967, 3);
            WriteAttributeValue("", 15945, "fas", 15945, 3, true);
            WriteAttributeValue(" ", 15948, 
                               arrow
            , 15949, 4, false);
            WriteAttributeValue(" ", 15953, "wt-tile-arrow", 15954, 14, true);
            EndWriteAttribute();
            WriteLiteral(@"></span>
                            </a>
                            <a class=""wt-tile"" href=""/LedgerDetail/LedgerDetail"" data-latin-name=""frmRezHesab"">
                                <span class=""wt-tile-icon""><span class=""fas fa-book-open""></span></span>
                                <span class=""wt-tile-title"">");
                                                       Write(Localizer["QuickAccess_LedgerReport_Title"].Value);

            WriteLiteral("</span>\n                                <span");
            BeginWriteAttribute("class", " class=\"", 16382, "\"", 16412, 3);
            WriteAttributeValue("", 16390, "fas", 16390, 3, true);
            WriteAttributeValue(" ", 16393, 
                               arrow
            , 16394, 4, false);
            WriteAttributeValue(" ", 16398, "wt-tile-arrow", 16399, 14, true);
            EndWriteAttribute();
            WriteLiteral(@"></span>
                            </a>

                            <a class=""wt-tile"" href=""/CodingList/CodingList"" data-latin-name="""">
                                <span class=""wt-tile-icon""><span class=""fas fa-layer-group""></span></span>
                                <span class=""wt-tile-title"">");
                                                       Write(Localizer["QuickAccess_CardexReport_Title"].Value);

            WriteLiteral("</span>\n                                <span");
            BeginWriteAttribute("class", " class=\"", 16815, "\"", 16845, 3);
            WriteAttributeValue("", 16823, "fas", 16823, 3, true);
            WriteAttributeValue(" ", 16826, 
                               arrow
            , 16827, 4, false);
            WriteAttributeValue(" ", 16831, "wt-tile-arrow", 16832, 14, true);
            EndWriteAttribute();
            WriteLiteral(@"></span>
                            </a>
                            <a class=""wt-tile"" href=""/ReceiptVoucher/ReceiptVoucher"" data-latin-name=""frmDaryaftGhabz"">
                                <span class=""wt-tile-icon""><span class=""fas fa-hand-holding-dollar""></span></span>
                                <span class=""wt-tile-title"">");
                                                       Write(Localizer["QuickAccess_ReceiptVoucher_Title"].Value);

            WriteLiteral("</span>\n                                <span");
            BeginWriteAttribute("class", " class=\"", 17280, "\"", 17310, 3);
            WriteAttributeValue("", 17288, "fas", 17288, 3, true);
            WriteAttributeValue(" ", 17291, 
                               arrow
            , 17292, 4, false);
            WriteAttributeValue(" ", 17296, "wt-tile-arrow", 17297, 14, true);
            EndWriteAttribute();
            WriteLiteral(@"></span>
                            </a>
                            <a class=""wt-tile"" href=""/KalaInventory/KalaInventory"" data-latin-name=""frmGardeshKalaInAllanbar"">
                                <span class=""wt-tile-icon""><span class=""fas fa-cubes""></span></span>
                                <span class=""wt-tile-title"">");
                                                       Write(Localizer["QuickAccess_InventoryReport_Title"].Value);

            WriteLiteral("</span>\n                                <span");
            BeginWriteAttribute("class", " class=\"", 17739, "\"", 17769, 3);
            WriteAttributeValue("", 17747, "fas", 17747, 3, true);
            WriteAttributeValue(" ", 17750, 
                               arrow
            , 17751, 4, false);
            WriteAttributeValue(" ", 17755, "wt-tile-arrow", 17756, 14, true);
            EndWriteAttribute();
            WriteLiteral(@"></span>
                            </a>

                        </div>
                    </div>

                    <div class=""wt-section wt-fade-up"" style=""animation-delay:.1s"">
                        <div class=""wt-section-head"">
                            <div>
                                <h2 class=""wt-section-title"">");
                                                        Write(Localizer["Dashboard_KPISection_Title"].Value);

            WriteLiteral("</h2>\n                                <p class=\"wt-section-sub\">");
                                                      Write(Localizer["Dashboard_KPISection_Sub"].Value);

            WriteLiteral(@"</p>
                            </div>
                        </div>

                        <div class=""wt-kpi-grid"">
                            <div class=""wt-kpi-card"">
                                <div class=""wt-kpi-top"">
                                    <div class=""wt-kpi-icon""><span class=""fas fa-warehouse""></span></div>
                                    <span class=""wt-kpi-trend wt-trend-flat"" ref=""kpiInventoryValueTrendRef"">—</span>
                                </div>
                                <p class=""wt-kpi-label"">");
                                                          Write(Localizer["KPI_TotalInventoryValue"].Value);

            WriteLiteral(@"</p>
                                <div class=""wt-kpi-value"" ref=""kpiInventoryValueRef""><span class=""wt-skeleton""></span></div>
                            </div>


                            <div class=""wt-kpi-card"">
                                <div class=""wt-kpi-top"">
                                    <div class=""wt-kpi-icon""><span class=""fas fa-boxes-stacked""></span></div>
                                    <span class=""wt-kpi-trend wt-trend-flat"" ref=""kpiTotalProductsTrendRef"">—</span>
                                </div>
                                <p class=""wt-kpi-label"">");
                                                          Write(Localizer["KPI_TotalProducts"].Value);

            WriteLiteral(@"</p>
                                <div class=""wt-kpi-value"" ref=""kpiTotalProductsRef""><span class=""wt-skeleton""></span></div>
                            </div>


                            <div class=""wt-kpi-card"">
                                <div class=""wt-kpi-top"">
                                    <div class=""wt-kpi-icon""><span class=""fas fa-receipt""></span></div>
                                    <span class=""wt-kpi-trend wt-trend-flat"" ref=""kpiTodayTransactionsTrendRef"">—</span>
                                </div>
                                <p class=""wt-kpi-label"">");
                                                          Write(Localizer["KPI_TodayTransactions"].Value);

            WriteLiteral(@"</p>
                                <div class=""wt-kpi-value"" ref=""kpiTodayTransactionsRef""><span class=""wt-skeleton""></span></div>
                            </div>


                            <div class=""wt-kpi-card"">
                                <div class=""wt-kpi-top"">
                                    <div class=""wt-kpi-icon""><span class=""fas fa-chart-line""></span></div>
                                    <span class=""wt-kpi-trend wt-trend-flat"" ref=""kpiMonthlySalesTrendRef"">—</span>
                                </div>
                                <p class=""wt-kpi-label"">");
                                                          Write(Localizer["KPI_MonthlySales"].Value);

            WriteLiteral(@"</p>
                                <div class=""wt-kpi-value"" ref=""kpiMonthlySalesRef""><span class=""wt-skeleton""></span></div>
                            </div>

                            <div class=""wt-kpi-card"">
                                <div class=""wt-kpi-top"">
                                    <div class=""wt-kpi-icon""><span class=""fas fa-cart-shopping""></span></div>
                                    <span class=""wt-kpi-trend wt-trend-flat"" ref=""kpiMonthlyPurchasesTrendRef"">—</span>
                                </div>
                                <p class=""wt-kpi-label"">");
                                                          Write(Localizer["KPI_MonthlyPurchases"].Value);

            WriteLiteral(@"</p>
                                <div class=""wt-kpi-value"" ref=""kpiMonthlyPurchasesRef""><span class=""wt-skeleton""></span></div>
                            </div>

                            <div class=""wt-kpi-card"">
                                <div class=""wt-kpi-top"">
                                    <div class=""wt-kpi-icon""><span class=""fas fa-file-circle-exclamation""></span></div>
                                    <span class=""wt-kpi-trend wt-trend-flat"" ref=""kpiOpenDocumentsTrendRef"">—</span>
                                </div>
                                <p class=""wt-kpi-label"">");
                                                          Write(Localizer["KPI_OpenDocuments"].Value);

            WriteLiteral(@"</p>
                                <div class=""wt-kpi-value"" ref=""kpiOpenDocumentsRef""><span class=""wt-skeleton""></span></div>
                            </div>
                        </div>
                    </div>

                </div>
            </div>
        </div>

");
            DefineSection("scripts", async() => {
                WriteLiteral("\n            ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "f5115448669b697b6ef8c3ee26493d8baece630715b9e4bc6baffc2c46b78fe537178", async() => {
                }
                );
                __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
                __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
                __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = (string)__tagHelperAttribute_0.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
                __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
                __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\n        ");
            }
            );
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<FrontEnd_Pages_Dashboards_DefaultDashboard> Html { get; private set; } = default!;
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<FrontEnd_Pages_Dashboards_DefaultDashboard> ViewData => (global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<FrontEnd_Pages_Dashboards_DefaultDashboard>)PageContext?.ViewData!;
        public FrontEnd_Pages_Dashboards_DefaultDashboard Model => ViewData.Model;
    }
}
#pragma warning restore 1591
