/*
 * Declares a shared message bus configuration and registers the validation objects in a Spring.NET
 * context through the fluent API. Init_validation adds a translation settings provider, two named
 * validator groups and a ValidationManager. The manager's service resolves validation definitions
 * from module settings stored under a key. The registrations refer to "ModuleSettingDao" and
 * "SettingsCache" by name, so objects with exactly those names have to be registered in the same
 * context before any of these objects is created.
 */
namespace WebClient.Mobile.Config
{
    using dalnetix.Validation;
    using Dalnetix.Common.Business.Settings;
    using Dalnetix.Common.Dao.Contract;
    using Dalnetix.Common.Helpers;
    using Dalnetix.Common.Service;
    using Dalnetix.Common.Service.Contract;
    using Dalnetix.Common.Service.Resolver;
    using Dalnetix.Common.Service.Settings;
    using Dalnetix.Common.Service.Validators;
    using Dalnetix.Contract.Service;
    using Dalnetix.Core.Dao.Hibernate;
    using Dalnetix.GrossToNet.StateMachine;
    using Dalnetix.Social.Service.Contract;
    using Dalnetix.TOrder.Service.Notification;
    using Dalnetix.Validation.Service;
    using Dalnetix.Validation.Service.Contract;
    using Dalnetix.Warehouse.Service;
    using Dalnetix.Warehouse.Service.ET;
    using Ganss.Xss;
    using HtmlAgilityPack;
    using Microsoft.Extensions.ObjectPool;
    using NHibernate.Event;
    using Spring.Context;
    using Spring.FluentContext;
    using Spring.FluentContext.Definitions;
    using Spring.Objects;
    using Spring.Validation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;


    public partial class SpringFluentConfig
    {

        /// <summary>
        /// Public, static and not readonly, so any code can read or replace it; the values are
        /// ${...} placeholder tokens as written, not connection data resolved here.
        /// </summary>
        public static PRIVONOR.Core.Messaging.MessageBusConfigSection BusConfig = new PRIVONOR.Core.Messaging.MessageBusConfigSection
        {
            Server = "${rabbit.server}",
            Username = "${rabbit.username}",
            Password = "${rabbit.password}",
            QueuePrefix = "${rabbit.prefix}"
        };

        /// <summary>
        /// Holds a mail server's host, port and credentials as plain settable properties, with no
        /// defaults or checks.
        /// </summary>
        private class MailSettings
        {
            public string Host { get; set; }

            public int Port { get; set; }

            public string UserName { get; set; }

            public string Password { get; set; }
        }
        /// <summary>
        /// Only adds named definitions to the given context; the objects themselves are built when
        /// the context creates them.
        /// </summary>
        public static void Init_validation(IConfigurableApplicationContext ctx)
        {
            // Reads the VALIDATION_TRANSLATION setting through the module setting DAO and shares
            // the same settings cache that the resolver below uses.
            ctx.RegisterNamed<ValidationTranslationSettingsProvider>("ValidationTranslationSettingsProvider")
              .BindProperty(x => x.SettingsKey).ToValue("VALIDATION_TRANSLATION")
              .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
              .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
            // Group with a single validator; ContextRegistrations.AddError receives the inline
            // validator definition together with the error key "error_relationToSelf".
            ctx.RegisterNamed<ValidatorGroup>("CanCreateRelation")
              .BindProperty(x => x.Validators).To(
              Def.List<IValidator>(
                Def.Object<RelationCanCreateValidator>(v =>
                    ContextRegistrations.AddError(v, "error_relationToSelf"))
            ));
            // The list holds two validators in this order: the link existence check, configured
            // with link type COOPERATING_PATIENT and the pharmacy DAO, then the patient type
            // check, each given its own error key.
            ctx.RegisterNamed<ValidatorGroup>("PatientLink")
              .BindProperty(x => x.Validators).To(
              Def.List<IValidator>(
                Def.Object<PatientLinkExistValidator>(v =>
                    ContextRegistrations.AddError(v
                        .BindProperty(x => x.LinkTypeKey).ToValue("COOPERATING_PATIENT")
                        .BindProperty(x => x.CatchmentPharmacyDao).ToRegistered("CatchmentPharmacyDao"), "error_Linkexist")
                ),
                Def.Object<PatientTypeValidator>(v =>
                    ContextRegistrations.AddError(v, "error_Patienttype")
                )
            ));

            // The service and its resolver are inline definitions, built only for this manager and
            // not registered under names of their own that other objects could reference.
            ctx.RegisterNamed<ValidationManager>("ValidationManager")
                .BindConstructorArg<IValidationService>()
                .ToInlineDefinition<ValidationService>(s=>
                        s.BindProperty(x => x.Resolver)
                        .ToInlineDefinition<Resolver>(r=>
                                {
                                    // The resolver gets a single provider, which adapts module
                                    // settings into a resource from which validation definitions
                                    // are read.
                                    r.BindProperty(x => x.Name).ToValue("ValidationResolver")
                                    .BindProperty(x => x.Providers).ToList(
                                        Def.Object<ModuleSettingsResourceAdapter>(p =>
                                            p.BindProperty(x => x.Settings)
                                                .ToInlineDefinition<StringSettingsProvider>(ss =>
                                                {
                                                    // Definitions come from the VALIDATION module
                                                    // setting; the default value is an empty Spring
                                                    // objects document, which declares no objects at
                                                    // all.
                                                    ss.BindProperty(x => x.SettingsKey)
                                                          .ToValue("VALIDATION")
                                                      .BindProperty(x => x.ModuleSettingDao)
                                                          .ToRegistered("ModuleSettingDao")
                                                      .BindProperty(x => x.DefaultSettings)
                                                          .ToValue("<objects xmlns=\"http://www.springframework.net\" />")
                                                      .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
                                                })));
                                }));
        }
    }
}
