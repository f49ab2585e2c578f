/*
 * Configures the web app. ConfigureServices hands the back-end service address to HttpClientHelper
 * and registers MVC, Razor Pages, session storage and Newtonsoft JSON. Configure then builds the
 * request pipeline with session, static files and conventional routing. After the pipeline is
 * built, it copies the Syncfusion EJ2 script and stylesheets from node_modules into wwwroot once,
 * so pages can load them as static files.
 */
using APP;
using App.Helper;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ViewComponents;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Serialization;
using System;
using System.IO;

namespace sf1
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // The address is static, so it must be set here before any controller creates an
            // HttpClientHelper; a missing ServiceUrl key yields null.
            HttpClientHelper.ServiceUrl = Configuration["ServiceUrl"];
            services.AddDistributedMemoryCache();
            services.AddControllersWithViews();
            services.AddDistributedMemoryCache();
            // Session state lives in the in-memory distributed cache registered above, so it
            // exists only in this process and is lost on restart; idle sessions expire after one
            // day.
            services.AddSession(options =>
            {
                options.IdleTimeout = TimeSpan.FromDays(1);
                options.Cookie.Name = ".My.Session";
            });


            services.AddRazorPages();

            services.AddHttpContextAccessor();

            services.AddMvc().AddNewtonsoftJson(options =>
            {
                // DefaultContractResolver keeps property names as declared instead of camel-casing
                // them, so JSON sent to the grid matches the model's casing.
                options.SerializerSettings.ContractResolver = new DefaultContractResolver();
            });
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Home/Error");
                // The default HSTS value is 30 days. You may want to change this for production scenarios, see https://aka.ms/aspnetcore-hsts.
                app.UseHsts();
            }

            // Session must be added before the endpoints run so that controllers and the menu
            // component can read it.
            app.UseSession();
            app.UseHttpsRedirection();
            app.UseStaticFiles();

            app.UseRouting();

            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                // Missing segments default to Home and Index, so the site root lands on
                // HomeController.Index.
                endpoints.MapControllerRoute(
                    name: "default",
                    pattern: "{controller=Home}/{action=Index}/{id?}");
            });

            //need to direct to the scripts and css in the ej2
            if (Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), "node_modules", "@syncfusion")))
            {
                // The check is on each target folder, not each file: once a folder exists, nothing
                // is copied into it again, even if a file inside is missing.
                if (!Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "js", "ej2")))
                {
                    Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "js", "ej2"));
                    // File.Copy throws if the source file is absent, which would fail startup.
                    File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "node_modules", "@syncfusion", "ej2-js-es5", "scripts", "ej2.min.js"), Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "js", "ej2", "ej2.min.js"));
                }
                if (!Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "css", "ej2")))
                {
                    Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "css", "ej2"));
                    File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "node_modules", "@syncfusion", "ej2-js-es5", "styles", "bootstrap.css"), Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "css", "ej2", "bootstrap.css"));
                    File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "node_modules", "@syncfusion", "ej2-js-es5", "styles", "bootstrap4.css"), Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "css", "ej2", "bootstrap4.css"));
                    File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "node_modules", "@syncfusion", "ej2-js-es5", "styles", "material.css"), Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "css", "ej2", "material.css"));
                    File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "node_modules", "@syncfusion", "ej2-js-es5", "styles", "highcontrast.css"), Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "css", "ej2", "highcontrast.css"));
                    File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "node_modules", "@syncfusion", "ej2-js-es5", "styles", "fabric.css"), Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "css", "ej2", "fabric.css"));
                }
            }
        }
    
    }

}
